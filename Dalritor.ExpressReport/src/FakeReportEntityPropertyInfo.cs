/*
 * Exposes an ExpressReportParameter as a runtime property of a FakeReportEntityType, so report
 * parameters can be handled like members of an entity type. Metadata such as display name,
 * category, visibility, filter, child types, sort order, mandatory flag and default value is
 * derived from the parameter on each request. The metadata setters and edit hooks do nothing.
 * Value reads and writes are forwarded to the entity, which must be a FakeReportEntity. Two static
 * helpers convert between a constant list expression and a list of entities for array parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Extensions;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport
{
    public class FakeReportEntityPropertyInfo : EntityPropertyInfo, IRuntimePropertyInfo, IModelPropertyInfo
    {
        public FakeReportEntityPropertyInfo(FakeReportEntityType declaringType, ExpressReportParameter expressParameter)
        {
            // Each instance takes a fresh member id from the model, so every clone gets a new Id.
            // The parameter Key becomes the Name that GetProperty lookups match on.
            Id = declaringType.Model.GetMaxMemberIdAndIncrement();
            ExpressParameter = expressParameter;
            Name = expressParameter.Key;
            DeclaringType = declaringType;
            ReflectedType = declaringType;
        }

        public ExpressReportParameter ExpressParameter { get; private set; }

        public override string Caption
        {
            get
            {
                return PropertyUIHelper.GetCaption(this);
            }
        }

        public string Description
        {
            get
            {
                return UIMetaProperty.GetDescription(this);
            }
        }

        /// <summary>
        /// Only drops references; the parameter and declaring type themselves are not disposed
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ExpressParameter = null;
                DeclaringType = null;
                ReflectedType = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a new property over the same parameter object with a new Id from the model.
        /// </summary>
        public override object Clone()
        {
            return new FakeReportEntityPropertyInfo((FakeReportEntityType)DeclaringType, ExpressParameter);
        }

        public override Dictionary<string, object> GetRawMetaValues()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The owner argument is ignored, and the clone stays on the current declaring type.
        /// </summary>
        public override IEntityMemberInfo Clone(EntityType owner)
        {
            return new FakeReportEntityPropertyInfo((FakeReportEntityType)DeclaringType, ExpressParameter);
        }

        public IModelPropertyInfo GetModelProperty()
        {
            return this;
        }

        public object GetMetaValue(DependencyMetaProperty metaProperty)
        {
            return GetMetaValue(metaProperty, false, true);
        }

        public void SetMetaValue(DependencyMetaProperty metaProperty, object value)
        {
            SetMetaValue(metaProperty, value, false);
        }

        /// <summary>
        /// Answers each known meta property from ExpressParameter. Anything else, including
        /// ArrayEntityTypeName for a non-array parameter, falls back to MetaProperty.UnsetValue.
        /// The localized and canInheritFromBase flags are not used.
        /// </summary>
        public object GetMetaValue(DependencyMetaProperty metaProperty, bool localized, bool canInheritFromBase)
        {
            // Display name and description both return the parameter's Name, not its Key.
            if(metaProperty == DisplayNameMetaProperty || metaProperty == DescriptionMetaProperty) {
                return ExpressParameter.Name;
            } else if(metaProperty == CategoryMetaProperty) {
                return Resources.FakeEntityPropertyInfo_ParametersCategory;
            } else if(metaProperty == BrowsableMetaProperty) {
                // The built-in Name and Group parameters and any virtual parameter are hidden from
                // property lists. Boolean meta values are returned as the strings "True" and
                // "False".
                if(ExpressParameter.Key == "Name" || ExpressParameter.Key == "Group" || ExpressParameter.IsVirtual) {
                    return "False";
                }
                return "True";
            } else if(metaProperty == FilterMetaProperty) {
                return ExpressParameter.TypeData.Filter;
            } else if(metaProperty == ChildTypesMetaProperty) {
                // Each child type name is resolved in the model, and the resulting entity types
                // are encoded as one string.
                return ChildTypesListTypeConverter.ToString(ExpressParameter.TypeData.ChildTypes.Select(it => GetModel().GetEntityType(it.TypeName)).ToArray());
            } else if(metaProperty == BaseReferenceEntityType.EntityOrderStringMetaProperty) {
                // Each sort entry becomes a combined property built from this property's data type
                // and the entry's PropertyName, paired with a direction. For example, Order 2
                // gives Ascending and Order -1 gives Descending. The pairs are then encoded as an
                // order string.
                return Core.DataStruct.Converters.EntityOrderTypeConverter.ToString(ExpressParameter.TypeData.Sort.Select(it => new KeyValuePair<IProperty, SortDirection>(new CombinedEntityPropertyInfo(MetaPropertyHelper.GetDataType(ReflectedType.GetProperty(Name)), it.PropertyName), it.Order > 0 ? SortDirection.Ascending : SortDirection.Descending)));
            } else if(metaProperty == ArrayEntityTypeNameMetaProperty) {
                if(ExpressParameter.IsArray) {
                    return ExpressParameter.TypeName;
                }
            } else if(metaProperty == MandatoryStringMetaProperty) {
                if(ExpressParameter.IsMandatory) {
                    return "True";
                }
                return "False";
            } else if(metaProperty == DefaultValueMetaProperty) {
                return ExpressParameter.DefaultValue;
            }
            return MetaProperty.UnsetValue;
        }

        public override void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            throw new NotSupportedException();
        }

        public object GetParentMetaValue(DependencyMetaProperty metaProperty, bool localized)
        {
            return GetMetaValue(metaProperty);
        }

        /// <summary>
        /// Meta values are derived from the parameter, so clearing and setting them have no effect.
        /// </summary>
        public void ClearMetaValue(DependencyMetaProperty metaProperty)
        {
        }

        public void SetMetaValue(DependencyMetaProperty metaProperty, object value, bool localized)
        {
        }

        /// <summary>
        /// The edit hooks, like the change-tracking members below, do nothing, and IsChanged is
        /// always false.
        /// </summary>
        public override void BeginEdit()
        {
        }

        public override void EndEdit()
        {
        }

        public override void CancelEdit()
        {
        }

        public override EntityType PropertyType
        {
            get
            {
                // Array parameters report the model's "ArrayType" entity type; other parameters
                // resolve their TypeName in the model.
                if(ExpressParameter.IsArray) {
                    return DeclaringType.Model.GetEntityType("ArrayType");
                }
                return DeclaringType.Model.GetEntityType(ExpressParameter.TypeName);
            }
            // The type follows the parameter, so assignments are ignored.
            set
            {
            }
        }

        /// <summary>
        /// Value access casts the entity to FakeReportEntity, so any other IEntity causes an
        /// InvalidCastException.
        /// </summary>
        public override object GetValue(IEntity entity)
        {
            return ((FakeReportEntity)entity).GetValue(this);
        }

        protected override object GetOriginalValue(object obj)
        {
            return ((FakeReportEntity)obj).GetOriginalValue(this);
        }

        /// <summary>
        /// Restores the value by writing the entity's original value back through SetValue.
        /// </summary>
        public override void ResetValue(object obj)
        {
            ((FakeReportEntity)obj).SetValue(this, GetOriginalValue(obj));
        }

        public override bool IsValueChanged(object obj)
        {
            return ((FakeReportEntity)obj).IsValueChanged(this);
        }

        /// <summary>
        /// The disableValidation flag is not used.
        /// </summary>
        public override void SetValue(IEntity obj, object value, bool disableValidation = false)
        {
            ((FakeReportEntity)obj).SetValue(this, value);
        }

        /// <summary>
        /// Конвертация константных элементов списка в список сущностей
        /// </summary>
        public static IEnumerable<IEntity> ConstantListToEntities(IRuntimePropertyInfo propertyInfo, MultyListExpression list, IEntityManager entityManager)
        {
            // The element type comes from the array property, and a null list yields an empty
            // result.
            var propertyType = MetaPropertyHelper.GetArrayElementType(propertyInfo);
            var res = new List<IEntity>();
            if(list == null) {
                return res;
            }
            // Only constant operands are read. A value that is already an entity is used directly,
            // and a bare identifier is loaded through entityManager.
            foreach(var listItem in list.Operands.OfType<ConstantExpression>()) {
                var listItemEntity = listItem.Value as IEntity;
                if(listItemEntity == null && listItem.Value is IUniqueIdentifier) {
                    listItemEntity = entityManager.GetEntity((IUniqueIdentifier)listItem.Value, null, true, false);
                }
                // Entities that could not be loaded, or whose type neither is nor derives from the
                // element type, are skipped. The result can therefore be shorter than the list.
                if(listItemEntity != null && listItemEntity.EntityType.SelfOrInheritsFrom(propertyType)) {
                    res.Add(listItemEntity);
                }
            }
            return res;
        }

        /// <summary>
        /// Конвертация списка сущностей в константную экспрессию
        /// </summary>
        /// <param name="entities">Список сущностей</param>
        public static MultyListExpression EntitiesToConstantList(IEnumerable<IEntity> entities)
        {
            // Inverse of ConstantListToEntities: each entity becomes a constant operand, in the
            // same order.
            return new MultyListExpression(entities.Select(it => new ConstantExpression(it)).ToArray());
        }

        public void AcceptChanges()
        {
        }

        public bool IsChanged
        {
            get
            {
                return false;
            }
        }

        public void RejectChanges()
        {
        }

        /// <summary>
        /// Produces "Type.Property : PropertyType (TypeCaption.PropertyCaption :
        /// PropertyTypeCaption)", so PropertyType must resolve or this throws.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}.{1} : {2} ({3}.{4} : {5})", ReflectedType.Name, Name, PropertyType.Name, ReflectedType.GetCaption(), Caption, PropertyType.GetCaption());
        }
    }
}
