using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Meta;
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Репозиторий модели
    /// </summary>
    public interface IModelRepository
    {
        /// <summary>
        /// Returns null when no model version is available.
        /// </summary>
        int? GetCurrentModelVersion();

        /// <summary>
        /// Возвращает определение модели
        /// </summary>
        ModelDefinition GetLastModelDefinition();

        /// <summary>
        /// Like GetLastModelDefinition, but limited to a definition whose structure has already
        /// been applied.
        /// </summary>
        ModelDefinition GetLastModelDefinitionWithProvidedStructrureExecuted();

        /// <summary>
        /// Возвращает информацию об изменениях модели начиная с указанной даты
        /// </summary>
        ModelChanges GetChangesFromDate(DateTime modifiedAt);

        /// <summary>
        /// Получить список всех типов из репозитория
        /// </summary>
        List<EntityTypeDefinition> GetEntityTypes();

        /// <summary>
        /// Получить список всех свойств из репозитория
        /// </summary>
        List<EntityPropertyDefinition> GetProperties();

        /// <summary>
        /// Получить список всех свойств типов из репозитрия
        /// </summary>
        List<TypeMetaPropertyDefinition> GetTypeMetaProperties();

        /// <summary>
        /// Получить список всех свойств свойств типов из репозитория
        /// </summary>
        List<PropertyMetaPropertyDefinition> GetPropertyMetaProperties();

        /// <summary>
        /// Удаляет тип из репозитория
        /// </summary>
        /// <param name="type">Тип который нужно удалить</param>
        void DeleteEntityType(EntityTypeDefinition type, string currentUserName, DateTime currentDate);

        /// <summary>
        /// Удаляет свойство из репозитория
        /// </summary>
        /// <param name="property">Свойство, которое нужно удалить</param>
        void DeleteEntityPropertyInfo(EntityPropertyDefinition property, string currentUserName, DateTime currentDate);

        /// <summary>
        /// Удаляет свойство свойства из репозитория
        /// </summary>
        void DeleteTypeMetaProperty(string metapropertyName, int entityTypeId, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null);
        /// <summary>
        /// Удаляет свойство свойства из репозитория
        /// </summary>
        void DeletePropertyMetaProperty(string metapropertyName, int entityTypeId, int entityPropertyId, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null);

        /// <summary>
        /// Добавление снапшота метамодели в репозиторий.
        /// </summary>
        /// <param name="name">Имя снапшота</param>
        /// <param name="currentUserName">Имя пользователя выполняющего действие</param>
        /// <param name="currentDate">Дата выполнения действия</param>
        /// <param name="needPS">Нужно ли выполнять процедуры приведения БД в соответствии с метамоделью</param>
        ModelDefinition AddModelDefinition(string name, string currentUserName, DateTime currentDate, bool needPS, int currentVersion);

        /// <summary>
        /// Добавляет новый тип структуры данных в репозиторий
        /// </summary>
        /// <param name="id">Id нового типа, назначенный в текущей сессии</param>
        /// <param name="name">Имя нового типа</param>
        /// <param name="parentEntityType">Родительский тип</param>
        /// <param name="isSimple">Тип простой? (т.е. сохраняется ли в отдельной таблице или в иерархии)</param>
        /// <param name="currentUserName">Имя пользователя выполняющего действие</param>
        /// <param name="currentDate">Дата выполнения действия</param>
        EntityTypeDefinition AddEntityType(int id, string name, bool isSimple, EntityTypeDefinition parentEntityType, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null);

        /// <summary>
        /// Adds a type meta property, or updates it when existingTypeMetaProperty is given. The
        /// value arrives already converted to its database string.
        /// </summary>
        TypeMetaPropertyDefinition AddOrUpdateTypeMetaProperty(DependencyMetaProperty existingTypeMetaProperty, string convertToDbValue, EntityTypeDefinition type, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null);
        /// <summary>
        /// Добавляет новое свойство свойства в репозиторий
        /// </summary>
        PropertyMetaPropertyDefinition AddOrUpdatePropertyMetaProperty(DependencyMetaProperty existingPropertyMetaProperty, string value, EntityTypeDefinition type, EntityPropertyDefinition property, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null);

        /// <summary>
        /// Добавляет новое свойство в репозиторий
        /// </summary>
        /// <param name="id">Id нового типа, назначенный в текущей сессии</param>
        /// <param name="name">Имя свойства</param>
        /// <param name="isArray">Массовое? (т.е. нужно ли создавать дополнительную таблицу)</param>
        /// <param name="declaringTypeId">Тип-владелец</param>
        /// <param name="propertyTypeId">Тип свойства</param>
        /// <param name="currentUserName">Имя пользователя выполняющего действие</param>
        /// <param name="currentDate">Дата выполнения действия</param>
        EntityPropertyDefinition AddEntityPropertyInfo(int id, string name, EntityTypeDefinition declaringTypeId, int propertyTypeId, bool isArray, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null);

        /// <summary>
        /// Возвращает значение максимального идентификатора объекта модели из БД 
        /// </summary>
        /// <returns>Возвращает значение максимального идентификатора объекта модели из БД</returns>
        int GetMaxMemberId();

        /// <summary>
        /// Marks the end of the work started by AddModelDefinition with needPS set to true.
        /// </summary>
        void FinishPS();
    }
}
