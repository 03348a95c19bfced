using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.StandardEntities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Windows.Media;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Интерфейс реализует все содержимое любого объекта.
    /// </summary>
    public interface IEntity : IEntityPropertyValueProvider, 
        IEditableObject, ILoadableObject, IValidationRulesProvider,
        IEntityTypeProvider, IValueInDbProvider
    {
        /// <summary>
        /// The identifier of the entity. See also PredefinedUID and GetUIDOrPredefinedUID.
        /// </summary>
        Common.IUniqueIdentifier UID { get; }

        /// <summary>
        /// Marks an empty entity, as opposed to one that is merely new.
        /// </summary>
        bool Empty { get; }

        /// <summary>
        /// Свойство обеспечивает доступ к "типу" сущности
        /// Нельзя использовать это свойство в clr типе сущности.
        /// </summary>
        [Browsable(false)]
        EntityType EntityType { get; }

        /// <summary>
        /// Признак того, что сущность загружена в полном объеме
        /// </summary>
        bool IsFullLoaded { get; }

        /// <summary>
        /// Признак того, что свойство задано
        /// </summary>
        bool IsPropertyLoaded(IRuntimePropertyInfo property);

        /// <summary>
        /// Возвращает / устанавливает значение свойства по имени
        /// </summary>
        object this[string name] { get; set; }

        /// <summary>
        /// Indexer overloads that take a property descriptor instead of a name.
        /// </summary>
        object this[IRuntimePropertyInfo property] { get; set; }
        object this[IModelPropertyInfo property] { get; set; }
        object this[CombinedEntityPropertyInfo property] { get; set; }
        /// <summary>
        /// Начальная установка значений по умолчанию
        /// </summary>
        void InitDefaults(SysUser getCurrentUser);

        /// <summary>
        /// With copyEmptyValues set to false, empty values in the source are meant to leave the
        /// target's values unchanged.
        /// </summary>
        void CopyFrom(IEntity source, bool copyEmptyValues = true);

        /// <summary>
        /// Восстаналивает значения свойств сущности из исходного состояния
        /// </summary>
        void RejectChanges();

        /// <summary>
        /// Признак того, сущность изменена
        /// </summary>
        bool IsChanged { get; }

        /// <summary>
        /// Заполняет указанное скалярное свойство массива сущностью. Сущность берется не из контекста.
        /// </summary>
        void RefreshArray<T>(IArrayType<T> arrayEntity, string propertyName) where T : class, IEntity;

        /// <summary>
        /// Заполняет поля сущности из строки набора данных
        /// </summary>
        void FillEntityFromDictionary(DbDataReader values, List<ModelEntityFillStructureElement> structure);

        /// <summary>
        /// Возвращает новоустановленные признаки в таблице свойств объекта
        /// </summary>
        PropertyValueDictionaryInt GetChangedValues();

        /// <summary>
        /// Returns all values, unlike GetChangedValues, which returns only changed ones.
        /// </summary>
        PropertyValueDictionaryInt GetAllValues();

        string CreatedBy { get; set; }
        string ModifiedBy { get; set; }
        DateTime ModifiedAt { get; set; }
        DateTime CreatedAt { get; set; }
        bool IsDeleted { get; set; }
        /// <summary>
        /// Read-only. It is set by the entity itself, not by callers.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Возвращает/устанавливает предопределённый идентификатор
        /// </summary>
        Common.IUniqueIdentifier PredefinedUID { get; set; }

        /// <summary>
        /// Falls back to the predefined identifier when needed.
        /// </summary>
        Common.IUniqueIdentifier GetUIDOrPredefinedUID();

        /// <summary>
        /// Generates a predefined identifier when none is set, so the result is meant to be
        /// non-null.
        /// </summary>
        Common.IUniqueIdentifier GetOrGeneratePredefinedUID();

        string GetPresentationString();

        IEntityManager EntityManager { get; }

        ImageSource IconImageSource { get; }

        /// <summary>
        /// Запускается перед удалением объекта из хранилища.
        /// </summary>
        void OnBeforeDelete();

        /// <summary>
        /// Возвращает полные имена свойств сущности, обновляемых при изменении указанного свойства
        /// </summary>
        IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName);

        /// <summary>
        /// Loads the entity only when IsFullLoaded is false, so calling it again is meant to do
        /// nothing.
        /// </summary>
        void LoadIfNotFullLoaded();
    }
}
