/*
 * Describes a property of a model entity, with each value held in the entity itself and keyed by
 * this property object. Reads go through the entity's indexer, and writes are validated by the
 * property type first unless the caller turns that off. The edit, reject and accept methods do
 * nothing, and per-value change checks are left to the value provider helper. Clones keep the
 * name, type and Id under a new owner. Meta values come from the reflected type.
 */
namespace Dalritor.Core.DataStruct.CustomModel
{
    using System;
    using System.Linq;
    using Dalritor.Core.DataStruct.Helpers;
    using Dalritor.Core.DataStruct.Meta;
    using Dalritor.Core.DataStruct.ModelEntityManager;
    using Dalritor.Core.Common.UI;

    [UIObjectInfoProvider(typeof(ModelUIObjectInfoProvider))]
    public class ModelPropertyInfo : EntityPropertyInfo, IModelPropertyInfo
    {
        public ModelPropertyInfo(EntityType declaringType, string name, EntityType propertyType)
        {
            this.DeclaringType = declaringType;
            this.Name = name;
            this.PropertyType = propertyType;
            // Set once from a case-sensitive match on "UID". The getter-only property keeps this
            // value even if Name changes later.
            this.IsUIDProperty = name == "UID";
        }

        #region IEntityMemberInfo 成员

        public override bool IsUIDProperty { get; }

        public override EntityType PropertyType { get; set; }

        #endregion

        public override void BeginEdit()
        {
        }

        public override void CancelEdit()
        {
        }

        public override void EndEdit()
        {
        }

        #region IRevertibleChangeTracking 成员

        public void RejectChanges()
        {
        }

        public void AcceptChanges()
        {

        }

        /// <summary>
        /// Always false for the property as a whole. Changes to single values are reported through
        /// IsValueChanged.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return false;
            }
        }

        #endregion

        public override object GetValue(IEntity entity)
        {
            object result = null;

            // A null entity gives null instead of throwing.
            if (entity != null)
            {
                result = entity[this];
            }

            return result;
        }

        protected override object GetOriginalValue(object obj)
        {
            return (obj as ModelEntity)?.GetOriginalValue(this);
        }

        public override bool IsValueChanged(object obj)
        {
            var entity = (obj as IEntityPropertyValueProvider);
            return entity != null && EntityPropertyValueProviderHelper.IsPropertyValueChanged(entity, this);
        }

        public override void SetValue(IEntity obj, object value, bool disableValidation = false)
        {
            if (obj == null)
            {
                return;
            }

            // Validation runs before the value is stored, so a value the type rejects never
            // reaches the entity.
            if (!disableValidation)
            {
                this.PropertyType.Validate(value);
            }
            obj[this] = value;
        }

        public override void ResetValue(object obj)
        {
        }

        public override string ToString()
        {
            // The caption part looks up the property by Id on the declaring type.
            return $"{ReflectedType.Name}.{Name} : {PropertyType.Name} " +
                $"({ReflectedType.GetCaption()}.{PropertyUIHelper.GetCaption(this.DeclaringType.GetProperty(Id, true))} : " +
                $"{PropertyType.GetCaption()})";
        }



        public override object Clone()
        {
            return Clone(DeclaringType);
        }

        public override IEntityMemberInfo Clone(EntityType owner)
        {
            // The Id is copied through IEntityMemberExpando so the clone keeps the same identity
            // under its new owner.
            var clone = new ModelPropertyInfo(owner, Name, PropertyType);
            ((IEntityMemberExpando)clone).SetId(this.Id);
            return clone;
        }

        public override void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            this.ReflectedType.CopyMetaPropertiesForPropertyFrom(this, metaPropertyProvider);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DeclaringType = null;
            }
            base.Dispose(disposing);
        }

        public override System.Collections.Generic.Dictionary<string, object> GetRawMetaValues()
        {
            // The trailing dot limits matches to this property. For Name "Age", "Age.Caption"
            // matches but "AgeGroup.Caption" does not.
            return this.ReflectedType.GetRawMetaValues().Where(pair => pair.Key.StartsWith($"{Name}.")).ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}
