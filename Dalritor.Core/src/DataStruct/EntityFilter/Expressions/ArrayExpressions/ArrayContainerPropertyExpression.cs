/*
 * Represents a field reached through an array container at a given nesting level, or the container
 * itself when the field name is empty. Type, property and property-type queries ask the
 * EntityTypeContext for the container at Level, and the type query also merges in any child types
 * the context reports for that level. ToString writes the form "$ArrayContainer$field:level", and
 * FixSystemString rewrites a caption-prefixed path into that form. Equality depends on field name
 * and level, and Copy rebuilds an instance from two constant arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    public class ArrayContainerPropertyExpression: EntityPropertyExpression
    {
        /// <summary>
        /// Display caption read from resources, used both to build display strings and to detect
        /// leading prefixes in FixSystemString.
        /// </summary>
        static public readonly string ArrayContainerObjectCaption = global::Dalritor.Common.Resource.Properties.Resources.Expression_ArrayContainer;

        public ArrayContainerPropertyExpression(string fieldName, int level)
            : base(fieldName)
        {
            Level = level;
        }

        /// <summary>
        /// Expects args[0] to be a ConstantExpression holding the field name and args[1] one
        /// holding the int level; fewer arguments or other expression kinds throw.
        /// </summary>
        public ArrayContainerPropertyExpression(params Expression[] args)
            : this((string)(args[0] as ConstantExpression).Value, (int)(args[1] as ConstantExpression).Value)
        {
        }


        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // An empty field name means the expression stands for the container entity at Level
            // rather than one of its properties.
            if (string.IsNullOrEmpty(FieldName))
            {
                var containerEntityType = typeContext.ArrayContainerOrNull(Level);
                if (containerEntityType == null) return ExpressionType.Empty();

                // When the level has child types, they are unioned with the container type so the
                // result also covers derived entities.
                if (typeContext.GetChildTypes(Level) != null)
                {
                    return ExpressionType.EntityTypeWithChildTypes(new[] { containerEntityType }.Union(typeContext.GetChildTypes(Level)));
                }

                return ExpressionType.EntityType(containerEntityType);
            }

            var targetProperty = GetProperty(typeContext);

            if (targetProperty == null) return ExpressionType.Empty();
            var result = ExpressionType.PropertyTypeWithChildTypes(targetProperty);

            var childTypes = typeContext.GetChildTypes(Level);
            if (childTypes != null)
            {
                // The same property name is looked up on each child type, and the resulting types
                // are combined into one result with the | operator.
                foreach (var childType in childTypes)
                {
                    result = result | ExpressionType.PropertyTypeWithChildTypes(childType.GetProperty(FieldName));
                }
            }

            // An array-typed property wraps the combined result as an array entity type.
            return MetaPropertyHelper.IsArrayTypeProperty(targetProperty) ? ExpressionType.ArrayEntityType(result) : result;
        }

        public int Level { get; }

        public override object Clone()
        {
            return new ArrayContainerPropertyExpression(FieldName,Level);
        }

        public override Expression Optimize(EntityTypeContext context)
        {
            return this;
        }

        public override string ToString()
        {
            return ToString(FieldName, Level);
        }

        public static string FixSystemString(string systemString)
        {
            int level = 0;
            // Strips leading captions, each optionally followed by a dot, and counts them; with
            // caption X, "X.X.Name" gives level 2 and "$ArrayContainer$Name:2". A string without a
            // leading caption is returned unchanged.
            while (systemString.StartsWith(ArrayContainerObjectCaption))
            {
                level++;
                systemString = systemString.Substring(ArrayContainerObjectCaption.Length);
                if (systemString.StartsWith(".")) systemString = systemString.Substring(1);
            }

            if (level == 0) return systemString;

            return ToString(systemString, level);
        }


        private static string ToString(string fieldName, int level)
        {
            // Uses the fixed "$ArrayContainer$" marker, not the localized caption, so the result
            // does not depend on resources.
            return string.Format("{0}{1}:{2}", "$ArrayContainer$", fieldName, level);
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            var builder = new StringBuilder();
            // Emits Level captions joined by dots; the field's display name is appended after a
            // further dot.
            for (var i = 0; i < Level; i++)
            {
                if (builder.Length > 0) builder.Append(".");
                builder.Append(ArrayContainerObjectCaption);
            }

            if (!string.IsNullOrEmpty(FieldName))
            {
                builder.Append(".");
                builder.Append(
                    NamesConversionUtils.ConsecutivePropNamesSystemToDisplay(
                        entityTypes.ArrayContainer(Level), FieldName));
            }

            return builder.ToString();
        }

        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            if (!string.IsNullOrEmpty(FieldName))
            {
                // Only a named field contributes types; the bare container adds nothing.
                CollectUsedTypesFromProperty(entityTypes.ArrayContainer(Level), FieldName, result);
            }
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            if (!string.IsNullOrEmpty(FieldName))
            {
                // The dictionary starts empty, so it holds at most this one property, tagged as
                // used in an aggregation expression.
                var property = entityTypes.ArrayContainer(Level).GetProperty(FieldName);
                if (property != null && !result.ContainsKey(property))
                    result.Add(property, TypeReferenceSite.AggregationExpression);
                else if(property != null && result.ContainsKey(property))
                    result[property] |= TypeReferenceSite.AggregationExpression;
            }
            return result;
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            var combinedEntityPropertyInfos = new List<CombinedEntityPropertyInfo>();
            // Yields an entry only when Level is the last index of entityTypes, pairing the last
            // type with the field, or with "UID" when the field is empty.
            if (Level == entityTypes.Count - 1)
                combinedEntityPropertyInfos.AddDistinct(new CombinedEntityPropertyInfo(entityTypes.Last(), string.IsNullOrEmpty(FieldName) ? "UID" : FieldName));

            return combinedEntityPropertyInfos;
        }

        public override IRuntimePropertyInfo GetProperty(EntityTypeContext entityTypes)
        {
            // Uses the null-tolerant lookup, and returns null for the bare container because it is
            // not a property.
            var containerType = entityTypes.ArrayContainerOrNull(Level);
            return 
                string.IsNullOrEmpty(FieldName) 
                ? null 
                : GetProperty(containerType);
        }
        public override EntityType GetPropertyType(EntityTypeContext entityTypes)
        {
            // For an empty field the container type itself is the property type.
            var containerType = entityTypes.ArrayContainer(Level);
            if (containerType == null)
                return null;

            return
                string.IsNullOrEmpty(FieldName)
                    ? containerType
                    : GetPropertyType(containerType, FieldName); 
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as ArrayContainerPropertyExpression);
        }

        public bool Equals(ArrayContainerPropertyExpression obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            return Equals(obj.FieldName, FieldName)
                   && Equals(obj.Level, Level);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to its runtime type's hash, which stays consistent with Equals
            // because equal instances share the same type.
            return GetType().GetHashCode();
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // args must have the same shape as for the params constructor: a constant field name
            // followed by a constant level.
            return new ArrayContainerPropertyExpression(args);
        }
    }
}
