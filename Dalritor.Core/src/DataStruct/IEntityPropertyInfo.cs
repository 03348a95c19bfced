using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Представляет информацию о свойствах типа, действительных в рамках EntityManager.
    /// </summary>
    public interface IEntityPropertyInfo : IProperty, IEntityMemberInfo, IEditableObject
    {
        /// <summary>
        /// True when the property comes from a parent type and is not declared on this type.
        /// </summary>
        bool IsInherited { get; }

        /// <summary>
        /// This property's type has a setter, so the type of a property can change.
        /// </summary>
        EntityType PropertyType { get; set; }

        /// <summary>
        /// Идентификатор дочернего свойства
        /// </summary>
        bool IsUIDProperty { get; }

        /// <summary>
        /// Возвращает `id` свойства
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Resets this property's value on the given object.
        /// </summary>
        void ResetValue(object obj);

        /// <summary>
        /// Tells whether this property's value on the given object has changed.
        /// </summary>
        bool IsValueChanged(object obj);

        /// <summary>
        /// disableValidation skips validation while the value is set.
        /// </summary>
        void SetValue(IEntity obj, object value, bool disableValidation = false);

        /// <summary>
        /// Copies the meta properties from the given provider.
        /// </summary>
        void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider);

        /// <summary>
        /// Returns the meta values as stored, keyed by name.
        /// </summary>
        Dictionary<string, object> GetRawMetaValues();

        /// <summary>
        /// Создает копию свойства объекта
        /// </summary>
        IEntityMemberInfo Clone(EntityType owner);
    }
}
