/*
 * Exposes a model-level property description as a property of a runtime entity type. Value reads
 * and writes go to the entity itself, while edit transactions, reset and the property type go to
 * the wrapped model property. Metadata is stored on the reflected entity type, keyed by the model
 * property, and falls back to the property's own type when unset there. Cloning copies the model
 * property and binds the copy to a chosen owner type, and disposing releases the wrapped property.
 */
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Dependency;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.CustomModel
{
    public class RuntimeEntityPropertyInfo : EntityPropertyInfo, IRuntimePropertyInfo, IObjectMetaPropertyProvider
    {
        #region Constructors
        /// <summary>
        /// The reflected type is the type this property is seen through. The declaring type and
        /// name are read once here from the model property, not tracked afterwards.
        /// </summary>
        public RuntimeEntityPropertyInfo(EntityType reflectedType, IModelPropertyInfo propInfo)
        {
            ReflectedType = reflectedType;
            _property = propInfo;

            DeclaringType = _property.DeclaringType;
            Name = _property.Name;
        }
        #endregion

        #region Properties

        public override string Caption => this.GetCaption();

        public string Description => UIMetaProperty.GetDescription(this);

        #endregion

        /// <summary>
        /// Two properties are equal when their names match and their reflected types are equal, so
        /// the same model property seen through two different types counts as two properties.
        /// Objects that are not IEntityPropertyInfo fall back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is IEntityPropertyInfo property)
            {
                return Name.Equals(property.Name)
                    && ReflectedType.Equals(property.ReflectedType);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashes the reflected type by its name rather than by the type object.
            return Name.GetHashCode() ^ ReflectedType.Name.GetHashCode();
        }

        /// <summary>
        /// The reference check handles both sides being null. A null left side with a non-null
        /// right side gives false, and anything else defers to Equals.
        /// </summary>
        public static bool operator ==(RuntimeEntityPropertyInfo op1, IEntityPropertyInfo op2)
        {
            if (ReferenceEquals(op1, op2))
            {
                return true;
            }
            if (op1 is null)
            {
                return false;
            }
            return op1.Equals(op2);
        }

        public static bool operator !=(RuntimeEntityPropertyInfo op1, IEntityPropertyInfo op2)
        {
            return !(op1 == op2);
        }




        private IModelPropertyInfo _property;

        #region IEntityPropertyInfo Members


        public override bool IsUsedInCode
        {
            get
            {
                return PropertyInfo.IsUsedInCode;
            }
            set
            {
                // This is handled by IModelPropertyInfo and the model designer, not the actual RuntimeEntityType structure data
            }
        }

        public override bool IsUIDProperty
        {
            get
            {
                return PropertyInfo.IsUIDProperty;
            }
        }

        public override int Id => PropertyInfo.Id;

        public IModelPropertyInfo PropertyInfo
        {
            get
            {
                return _property;
            }
        }

        public override EntityType PropertyType
        {
            get
            {
                return _property.PropertyType;
            }
            set
            {
                _property.PropertyType = value;
            }
        }

        public override string ToString()
        {
            return $"{ReflectedType.Name}.{Name} : {PropertyType.Name} ({ReflectedType.GetCaption()}.{this.GetCaption()} : {PropertyType.GetCaption()})";
        }


        /// <summary>
        /// A null entity yields null instead of throwing.
        /// </summary>
        public override object GetValue(IEntity entity)
        {
            return entity?.GetValue(this);
        }

        /// <summary>
        /// Objects that are not a ModelEntity yield null.
        /// </summary>
        protected override object GetOriginalValue(object obj)
        {
            return (obj as ModelEntity)?.GetOriginalValue(this);
        }

        public override bool IsValueChanged(object obj)
        {
            return obj is IEntityPropertyValueProvider valueProvider && EntityPropertyValueProviderHelper.IsPropertyValueChanged(valueProvider, this);
        }

        /// <summary>
        /// A null entity is silently ignored. Unless validation is disabled, the value is checked
        /// against the property type before it is stored. An entity that does not implement
        /// IEntityPropertyValueProvider makes the cast throw InvalidCastException.
        /// </summary>
        public override void SetValue(IEntity obj, object value, bool disableValidation = false)
        {
            if (obj == null)
            {
                return;
            }

            if (!disableValidation)
            {
                PropertyType.Validate(value);
            }

            ((IEntityPropertyValueProvider)obj).SetValue((IRuntimePropertyInfo)this, value);
        }

        public override void ResetValue(object obj)
        {
            _property.ResetValue(obj);
        }
        #endregion

        public override object Clone()
        {
            return Clone(ReflectedType);
        }

        /// <summary>
        /// The new instance wraps a clone of the model property and takes owner as its reflected
        /// type. Its name and declaring type come from the cloned model property.
        /// </summary>
        public override IEntityMemberInfo Clone(EntityType owner)
        {
            var newProp = (IModelPropertyInfo)_property.Clone();
            return new RuntimeEntityPropertyInfo(owner, newProp);
        }

        #region IObjectMetaPropertyProvider Members

        /// <summary>
        /// Defaults to a non-localized lookup that may inherit from the property type.
        /// </summary>
        public object GetMetaValue(DependencyMetaProperty metaProperty)
        {
            return GetMetaValue(metaProperty, false, true);
        }

        public void SetMetaValue(DependencyMetaProperty metaProperty, object value)
        {
            SetMetaValue(metaProperty, value, false);
        }

        /// <summary>
        /// First reads the value stored on the reflected type for this model property. The property
        /// type's own value is used only when that read returns UnsetValue, inheritance is allowed,
        /// and the meta property can be applied to the property type.
        /// </summary>
        public object GetMetaValue(DependencyMetaProperty metaProperty, bool localized, bool canInheritFromBase)
        {
            object retVal = ReflectedType.GetMetaValue(PropertyInfo, metaProperty, localized, canInheritFromBase);
            if (retVal == MetaProperty.UnsetValue && canInheritFromBase && metaProperty.CanBeApplyed(PropertyType))
            {
                retVal = PropertyType.GetMetaValue(metaProperty, localized, true);
            }
            return retVal;

        }

        public override void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            ReflectedType.CopyMetaPropertiesForPropertyFrom(_property, metaPropertyProvider);
        }

        /// <summary>
        /// A base-type lookup happens only when the property is seen through a type other than its
        /// declaring type. The property type is consulted only when that result is null, not when
        /// it is UnsetValue.
        /// </summary>
        public object GetParentMetaValue(DependencyMetaProperty metaProperty, bool localized)
        {
            object retVal = null;
            if (!ReferenceEquals(ReflectedType, DeclaringType))
            {
                retVal = ReflectedType.BaseEntityType.GetMetaValue(PropertyInfo, metaProperty, localized, true);
            }
            if (retVal == null)
            {
                retVal = PropertyType.GetMetaValue(metaProperty, localized, true);
            }
            return retVal;
        }

        public void ClearMetaValue(DependencyMetaProperty metaProperty)
        {
            ReflectedType.ClearMetaValue(PropertyInfo, metaProperty);
        }

        public void SetMetaValue(DependencyMetaProperty metaProperty, object value, bool localized)
        {
            ReflectedType.SetMetaValue(PropertyInfo, metaProperty, value, localized);
        }

        #endregion

        #region IEditableObject Members

        public override void BeginEdit()
        {
            _property.BeginEdit();
        }

        public override void EndEdit()
        {
            _property.EndEdit();
        }

        public override void CancelEdit()
        {
            _property.CancelEdit();
        }

        #endregion


        #region IDisposable Members

        /// <summary>
        /// After disposal, members that go through _property or PropertyInfo dereference null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _property = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        public IModelPropertyInfo GetModelProperty()
        {
            return PropertyInfo;
        }

        /// <summary>
        /// The reflected type keeps raw metadata for all its properties in one flat dictionary,
        /// keyed by property name plus a dot. For the name Price, a key "Price.X" is kept but
        /// "PriceList.X" is not, and keys are returned with the prefix intact.
        /// </summary>
        public override Dictionary<string, object> GetRawMetaValues()
        {
            return ReflectedType.GetRawMetaValues()
                .Where(pair => pair.Key.StartsWith(Name + "."))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}
