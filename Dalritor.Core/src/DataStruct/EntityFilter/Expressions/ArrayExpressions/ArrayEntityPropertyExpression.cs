/*
 * References a property that lies inside an array property. The field name is either "ArrayName"
 * or "ArrayName.ItemPath", and it is split at the first dot into ArrayPropertyName and
 * ItemPropertyName. Type, caption, used types and used properties are resolved in three steps.
 * First the array property is found on the context's This type, then its element type is taken,
 * then the item path is looked up on that element type. At evaluation time, GetArray reads the
 * array from the current entity and projects each element's item value into an object array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    public class ArrayEntityPropertyExpression : EntityPropertyExpression
    {
        /// <summary>
        /// "Orders.Customer.Name" gives ArrayPropertyName "Orders" and ItemPropertyName
        /// "Customer.Name". A name without a dot leaves ItemPropertyName null, which makes the
        /// expression refer to the whole array.
        /// </summary>
        public ArrayEntityPropertyExpression(string fieldName)
            : base(fieldName)
        {
            var subfieldSeparatorIndex = fieldName.IndexOf('.');
            if (subfieldSeparatorIndex == -1)
            {
                ArrayPropertyName = fieldName;
                return;
            }
            ArrayPropertyName = fieldName.Substring(0, subfieldSeparatorIndex);
            ItemPropertyName = fieldName.Substring(subfieldSeparatorIndex + 1);
        }

        /// <summary>
        /// args[0] must be a ConstantExpression that holds the field name as a string. Copy
        /// rebuilds the node through this path.
        /// </summary>
        public ArrayEntityPropertyExpression(params Expression[] args)
            : this((string) (args[0] as ConstantExpression).Value)
        {

        }

        #region Overrides of ComplexExpression

        /// <summary>
        /// Without an item path, the result is an array typed by the array property's child types.
        /// With an item path, the whole ItemPropertyName is looked up on the element type in one
        /// step. A missing array property, element type or item property degrades to an array of
        /// AnyType rather than failing.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext,
                                                         IEntityManager entityManager)
        {
            if (string.IsNullOrEmpty(ItemPropertyName))
            {
                var depProperty = typeContext.This.GetProperty(ArrayPropertyName);
                if (depProperty == null)
                    return ExpressionType.ArrayEntityType(ExpressionType.AnyType());
                return ExpressionType.ArrayEntityType(ExpressionType.EntityTypeWithChildTypes(DataMetaProperty.GetChildTypes(depProperty)));
            }
            var itemType = GetListItemType(typeContext.This);
            if (itemType == null)
                return ExpressionType.ArrayEntityType(ExpressionType.AnyType());
            var prop = itemType.GetProperty(ItemPropertyName);
            if (prop == null)
                return ExpressionType.ArrayEntityType(ExpressionType.AnyType());

            return ExpressionType.ArrayEntityType(ExpressionType.PropertyTypeWithChildTypes(prop));
        }

        public string ArrayPropertyName
        {
            get;
        }

        public string ItemPropertyName
        {
            get;
        }

        /// <summary>
        /// Rebuilding from FieldName splits the path again, so the clone gets the same array and
        /// item names.
        /// </summary>
        public override object Clone()
        {
            return new ArrayEntityPropertyExpression(FieldName);
        }

        /// <summary>
        /// The value depends on the entity being evaluated, so there is nothing to fold and the
        /// node is kept as is.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            return this;
        }

        public override string ToString()
        {
            return "$Array$" + FieldName;
        }

        /// <summary>
        /// Returns null when the array property is not on the type. Callers such as
        /// GetExpressionType treat that null as "type unknown".
        /// </summary>
        public override EntityType GetListItemType(EntityType type)
        {
            var property = type.GetProperty(ArrayPropertyName);
            if (property == null)
                return null;
            return property.GetArrayElementType();
        }

        /// <summary>
        /// Makes the array's element type the new This, and passes the incoming context into the
        /// new context.
        /// </summary>
        public override EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager)
        {
            return new EntityTypeContext(GetListItemType(types.This), types);
        }

        /// <summary>
        /// The caption path is built one segment at a time. "Orders.Customer.Name" yields the
        /// caption of Orders, then ".Customer caption", then ".Name caption". After each step
        /// itemType moves to that property's type. Unlike GetExpressionType, this method splits the
        /// item path on dots.
        /// </summary>
        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager,
                                                IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            var retVal = new StringBuilder();
            var arrayProperty = entityTypes.This.GetProperty(ArrayPropertyName);
            retVal.Append(arrayProperty.GetCaption());
            if (string.IsNullOrEmpty(ItemPropertyName))
                return retVal.ToString();
            var itemType = MetaPropertyHelper.GetArrayElementType(arrayProperty);
            if (itemType == null)
                return retVal.ToString();
            var names = ItemPropertyName.Split('.');
            foreach (string name in names)
            {
                var itemProperty = itemType.GetProperty(name);
                retVal.AppendFormat(".{0}", itemProperty.GetCaption());
                itemType = itemProperty.PropertyType;
            }
            return retVal.ToString();
        }

        /// <summary>
        /// The container type is found by the array entity type name stored on the array property.
        /// The item path is then resolved on it through the base GetPropertyType. The method
        /// returns null if the model has no such type.
        /// </summary>
        public override EntityType GetPropertyType(EntityTypeContext entityTypes)
        {
            var arrayProperty = entityTypes.This.GetProperty(ArrayPropertyName);
            var containerType = entityTypes.Model.GetEntityType(ArrayMetaProperty.GetArrayEntityTypeName(arrayProperty));
            if (containerType == null)
                return null;
            return GetPropertyType(containerType, ItemPropertyName);
        }

        /// <summary>
        /// Adds the container type once, then the types that lie along the item path. It returns
        /// without adding anything when the container type cannot be found.
        /// </summary>
        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result,
                                                          IEntityManager entityManager)
        {
            var arrayProperty = entityTypes.This.GetProperty(ArrayPropertyName);
            var containerType = entityTypes.Model.GetEntityType(ArrayMetaProperty.GetArrayEntityTypeName(arrayProperty));
            if (containerType == null)
                return;
            result.AddDistinct(containerType);
            CollectUsedTypesFromProperty(containerType, ItemPropertyName, result);
        }

        /// <summary>
        /// Only the array property itself is recorded, with the Expression reference site. The item
        /// properties inside the elements are not added.
        /// </summary>
        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            var arrayProperty = entityTypes.This.GetProperty(ArrayPropertyName);
            if (arrayProperty != null && !result.ContainsKey(arrayProperty))
                result.Add(arrayProperty, TypeReferenceSite.Expression);
            else if (arrayProperty != null && result.ContainsKey(arrayProperty))
                result[arrayProperty] |= TypeReferenceSite.Expression;
            return result;
        }

        /// <summary>
        /// Produces an entry only when exactly one entity type is passed and that type has the
        /// array property. Otherwise the list is empty.
        /// </summary>
        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            if (entityTypes.Count == 1)
            {
                var containerType = entityTypes[0];
                var property = containerType.GetProperty(ArrayPropertyName);
                if (property != null && !result.Contains(new CombinedEntityPropertyInfo(containerType, ArrayPropertyName)))
                    result.Add(new CombinedEntityPropertyInfo(containerType, ArrayPropertyName));
            }
            return result;
        }

        /// <summary>
        /// arrayItemType becomes the item property's system type when the item path resolves on the
        /// element type. Failing that, it is the element type's system type, or null. The values
        /// come from the entity's array: three elements give three item values, in enumeration
        /// order. A missing or non-entity array gives an empty array.
        /// </summary>
        public object[] GetArray(ExpressionContext context, out System.Type arrayItemType)
        {
            var type = EntityTypeExtension.GetProperty(context.EntityType, ArrayPropertyName).SafeGetArrayElementType();
            if (type?.GetProperty(ItemPropertyName) != null)
            {
                type = type.GetProperty(ItemPropertyName).PropertyType;
            }
            arrayItemType = type?.SystemType;
            var pers = context.Entity[ArrayPropertyName] as IArrayType<IEntity>;
            if (pers == null)
                return new object[0];
            return (from person in pers
                    select person[ItemPropertyName]).ToArray();
        }

        /// <summary>
        /// Resolves the property at element level: array property, then element type, then item
        /// property.
        /// </summary>
        public override IRuntimePropertyInfo GetProperty(EntityType entityType)
        {
            return entityType.GetProperty(ArrayPropertyName).GetArrayElementType().GetProperty(ItemPropertyName);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new ArrayEntityPropertyExpression(args);
        }

        #endregion
    }
}
