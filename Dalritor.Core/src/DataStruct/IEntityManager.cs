using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Configuration;
using Dalritor.Core.Security;
using System;
using System.Collections.Generic;
using System.Data;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Интерфейс сервера объектов
    /// </summary>
    public interface IEntityManager
    {
        /// <summary>
        /// The context this entity manager works in.
        /// </summary>
        EntityManagerContext Context { get; }
        /// <summary>
        /// Признак того, что в данный момент выполняется сохранение какого-либо объекта
        /// </summary>
        bool IsInSaving { get; set; }

        /// <summary>
        /// Создаёт объект указанного типа
        /// </summary>
        T CreateEntity<T>(Action<T> valuesInitializer = null) where T : BaseDalritorModelEntity;
        /// <summary>
        /// Создаёт объект указанного типа структуры данных
        /// </summary>
        IEntity CreateEntity(EntityType entityType, Action<IEntity> valuesInitializer = null);
        /// <summary>
        /// Создает контейнер, предназначенный для хранения совокупности объектов конкретного типа, для сопоставления с родительским контейнером.
        /// </summary>
        IArrayType<T> CreateArray<T>(IEntity owner, IRuntimePropertyInfo ownerProperty) where T : BaseDalritorModelEntity;
        /// <summary>
        /// Создает контейнер для объектов указанного типа структуры данных, для сопоставления с родительским контейнером.
        /// </summary>
        IArrayType<IEntity> CreateArray(EntityType entityType, IEntity owner, IRuntimePropertyInfo ownerProperty);

        #region Read

        /// <summary>
        /// Возвращает список объектов заданного типа, имеющих заданные опции выборки
        /// </summary>
        /// <param name="entityType">Тип структуры данных</param>
        /// <param name="filter">Условие выборки</param>
        /// <param name="maxRecord">Максимальное колличество записей</param>
        /// <param name="refreshFromDb">Флаг перечитывания объектов из БД, даже если они уже были загружены</param>
        IList<IEntity> GetEntities(EntityType entityType, 
            Expression filter = null,
            IEnumerable<EntityType> possibleChildTypes = null,
            int maxRecord = -1,
            bool refreshFromDb = false,
            bool loadReferencePropertyDisplayNames = true);
            
        /// <summary>
        /// Возвращает список объектов заданного типа, имеющих заданные опции выборки
        /// </summary>
        /// <param name="filter">Условие выборки</param>
        /// <param name="maxRecord">Максимальное колличество записей</param>
        /// <param name="refreshFromDb">Флаг перечитывания объектов из БД, даже если они уже были загружены</param>
        IList<T> GetEntities<T>(Expression filter = null,
            IEnumerable<EntityType> possibleChildTypes = null,
            int maxRecord = -1,
            bool refreshFromDb = false,
            bool loadReferencePropertyDisplayNames = true) where T : BaseDalritorModelEntity;

        /// <summary>
        /// Overload that takes all options bundled in a RetrieveOptions object.
        /// </summary>
        IList<IEntity> GetEntities(RetrieveOptions options);

        IList<T> GetEntities<T>(RetrieveOptions<T> options) where T : BaseDalritorModelEntity;


        /// <summary>
        /// Returns an EntitiesResult instead of a plain list.
        /// </summary>
        EntitiesResult GetEntitiesEx(RetrieveOptions options);
        EntitiesResult GetEntitiesEx<T>(RetrieveOptions<T> options) where T : BaseDalritorModelEntity;

        /// <summary>
        /// Возвращает массив объектов с указанными ID
        /// </summary>
        /// <param name="entityType">Тип структуры данных</param>
        /// <param name="parent">Родительский объект</param>
        /// <param name="property">Свойство родительского объекта</param>
        /// <param name="filter">Условие выборки</param>
        /// <param name="refreshFromDb">Флаг перечитывания объектов из БД, даже если они уже были загружены</param>
        IEnumerable<IEntity> GetEntities(EntityType entityType, IEntity parent, IRuntimePropertyInfo property,
                Expression filter = null,
                IEnumerable<EntityType> possibleChildTypes = null,
                bool refreshFromDb = false);

        /// <summary>
        /// Fills the given DataSet and returns the retrieve options that were used for it.
        /// </summary>
        List<BaseRetrieveOptions> FillEntitiesDataSet(DataSet dataSet, RetrieveOptions options);

        /// <summary>
        /// Builds the SELECT text without running it.
        /// </summary>
        string GetEntitiesDataTableSelectQuery(RetrieveOptions options);

        /// <summary>
        /// Возвращает колличество объектов с указанными ID
        /// </summary>
        /// <param name="entityType">Тип структуры данных</param>
        /// <param name="filter">Условие выборки</param>
        int GetEntitiesCount(EntityType entityType,
            Expression filter = null,
            IEnumerable<EntityType> possibleChildTypes = null);
        /// <summary>
        /// Counts entities of the CLR entity type T.
        /// </summary>
        int GetEntitiesCount<T>(Expression filter = null,
            IEnumerable<EntityType> possibleChildTypes = null) where T : BaseDalritorModelEntity;

        /// <summary>
        /// Returns the time on the database server, not the client clock. This matters when
        /// timestamps are compared across machines.
        /// </summary>
        DateTime GetServerDateTime();

        /// <param name="id">Идентификатор объекта</param>
        /// <param name="entityType">Тип структуры данных</param>
        /// <param name="refreshFromDb">Флаг перечитывания объекта из БД, даже если он у же был загружен</param>
        /// <param name="propertiesToLoad">Статический состав свойств, которые обязательно должны быть загружены</param>
        /// <param name="commonType">Тип, до которого ведется наследование данных (Например: если грузятся сотрудники и их дочерние типы, то нужно загружать все свойства из таблицы сотрудников)</param>
        IEntity GetEntity(IUniqueIdentifier id,
            EntityType entityType = null,
            bool loadAllProperties = true,
            bool refreshFromDb = false,
            List<string> propertiesToLoad = null,
            EntityType commonType = null,
            bool runAsAdministrator = false,
            bool loadLargeObjectProperties = false);
        /// <summary>
        /// Typed form of GetEntity. It has fewer options than the untyped overload.
        /// </summary>
        T GetEntity<T>(IUniqueIdentifier id, bool loadAllProperties = true, bool refreshFromDb = false, List<string> propertiesToLoad = null) where T : BaseDalritorModelEntity;

        /// <summary>
        /// Loads one embedded entity of an array by its id.
        /// </summary>
        IEntity GetArrayEmbeddedEntity(IUniqueIdentifier id, EntityType entityType);

        /// <summary>
        /// Получить объект из кэша
        /// </summary>
        IEntity TryGetEntityFromCache(IUniqueIdentifier id);
        #endregion

        #region GetNextNumber
        /// <summary>
        /// Возвращает: следующий свободный номер в заданном порядке для указанного типа и родительской сущности
        /// </summary>
        int GetNextNumber(string entityTypeName, IEntity parentEntity);
        /// <summary>
        /// Возвращает: текущий сохраненный в хранилище номер для указанного типа и родительской сущности
        /// </summary>
        int GetCurrentNumber(string entityTypeName, IEntity parentEntity);
        /// <summary>
        /// Устанавливает новое значение номера в хранилище
        /// </summary>
        void SetCurrentNumber(string entityTypeName, IEntity parentEntity, int number);
        #endregion
        #region Write

        /// <summary>
        /// Сохраняет указанный объект в хранилище. Сохраняется только состояние объекта. Для сохранения дочерних объектов, необходимо предварительно связать их через массив. Родительский массив сохраняться не будет.
        /// </summary>
        IUniqueIdentifier SaveEntity(IEntity entity, bool refreshAfterSave = false);
        /// <summary>
        /// Сохраняет указанные объекты в хранилище. Сохраняется только состояние объекта. Для сохранения дочерних объектов, необходимо предварительно связать их через массив. Родительский массив сохраняться не будет.
        /// </summary>
        /// <param name="refreshAfterSave">Перечитывает указанные сущности после сохранения</param>
        /// <param name="refreshSaveCalculatedPropertiesEntities">Перечитывает указанные свойства для указанных сущностей после сохранения</param>
        IEnumerable<IUniqueIdentifier> SaveEntities(IEnumerable<IEntity> entities,
            bool enableUserCancelation = true,
            bool refreshAfterSave = false, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null);

        /// <summary>
        /// Удаляет указанный объект из хранилища.
        /// </summary>
        /// <param name="runBeforeDelete">Запустить событие OnBeforeDelete из сущности</param>
        bool DeleteEntity(IEntity entity, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true);

        /// <summary>
        /// Удаляет указанные объекты из хранилища.
        /// </summary>
        /// <param name="runBeforeDelete">Запустить событие OnBeforeDelete из сущности</param>
        bool DeleteEntities(IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true);
        /// <summary>
        /// Удаляет все объекты указанного типа из хранилища.
        /// </summary>
        /// <param name="entityType">Имя типа структуры данных</param>
        void DeleteEntities(EntityType entityType);

        /// <summary>
        /// Удаляет все объекты указанного типа из хранилища.
        /// </summary>
        void DeleteEntities<T>() where T : BaseDalritorModelEntity;
        #endregion

        #region Refresh

        /// <summary>
        /// Обновляет указанную сущность из базы данных
        /// </summary>
        /// <param name="entity">Сущность, которую необходимо обновить</param>
        void RefreshEntity(IEntity entity);

        /// <summary>
        /// Обновляет все сущности только что загруженной модели. Для получения списка сущностей используется запрос из таблицы DeletionChange
        /// </summary>
        void Refresh();
        #endregion

        /// <summary>
        /// Security state for this manager.
        /// </summary>
        EntityManagerSecurityContext SecurityContext { get; }

        ISqlAdapter Adapter { get; }

        IFileTable FileTable { get; }

        IEntityIconTable EntityIconTable { get; }

        IGlobalSettings GlobalSettings { get; }

        ISecurityService SecurityService { get; }

        /// <summary>
        /// Returns null when there is no sync time.
        /// </summary>
        DateTime? GetDBSyncTime();

        /// <summary>
        /// Same as GetDBSyncTime, but for one node, given by its code.
        /// </summary>
        DateTime? GetDbSyncTimeForNode(int nodeCode);

        #region UpdateProcess

        /// <summary>
        /// Стартует процесс обновления, статусы DeletionChange фиксируются в момент вызова StartUpdateProcess
        /// </summary>
        void StartUpdateProcess();

        /// <summary>
        /// Completes a process begun with StartUpdateProcess. Every start should end with either a
        /// commit or a rollback.
        /// </summary>
        void CommitUpdateProcess();

        /// <summary>
        /// Undoes the update process begun with StartUpdateProcess.
        /// </summary>
        void RollbackUpdateProcess();

        #endregion





        /// <summary>
        /// Returns the change history of one entity, found by its type and id.
        /// </summary>
        IEnumerable<HistoryEntity> GetChangeHistory(EntityType entityType, IUniqueIdentifier id);

        IEnumerable<HistoryEntity> GetChangeHistory<T>(IUniqueIdentifier id) where T : BaseDalritorModelEntity;

        /// <summary>
        /// Counts the entities that match the given options.
        /// </summary>
        int GetEntitiesCount(RetrieveOptions retrieveOptions);

        /// <summary>
        /// Returns a table grouped by every selected column.
        /// </summary>
        DataTable GetDataGroupedByAllSelectedColumns(RetrieveOptions options);

        /// <summary>
        /// Returns a collection that loads its results asynchronously.
        /// </summary>
        IEntityAsyncCollection<EntityResult> GetAsyncEntitiesCollection(RetrieveOptions options);

        /// <summary>
        /// Evaluates each expression. The results use the same keys as the input dictionary.
        /// </summary>
        Dictionary<string, object> CalculateExpressions(Dictionary<string, Expression> expressions);
    }


}
