/*
 * Database-backed entity manager. Reads turn retrieve options into select statements through the
 * query builder, run them through the SQL adapter, and map the rows to entities that are shared
 * through the entity cache. Writes build insert, update, delete and trigger statements and run
 * them in one transaction. A multi-result read walks the result sets in the order of the options'
 * statements and links child rows to owner rows by row number. StartUpdateProcess opens a
 * transaction that later saves and deletes join instead of committing their own, until
 * CommitUpdateProcess or RollbackUpdateProcess ends it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Cache;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.Security;
using Dalritor.ModelServices;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
    /// <summary>
    /// Менеджер сущностей над БД: запросы строит построитель запросов (IQueryBuilder), выполняет
    /// адаптер (ISqlAdapter), сущности создает фабрика, загруженные сущности хранит кэш.
    /// </summary>
    public abstract class ModelEntityManager : EntityManager
    {
        /// <summary>
        /// Column names used to find columns in result sets. GetColumns ignores case, so the case
        /// of these names does not matter.
        /// </summary>
        private const string UID_COLUMN = DataStruct.QueryBuilder.THIS_UID;
        private const string ENTITY_TYPE_NAME_COLUMN = "EntityTypeName";
        private const string ROW_NUMBER_COLUMN = DataStruct.QueryBuilder.ROW_NUMBER;
        private const string REF_NUMBER_COLUMN = DataStruct.QueryBuilder.REF_NUMBER;
        private const string HISTORY_DATE_COLUMN = "H_DateFrom";
        private const string MODIFIED_AT_COLUMN = "ModifiedAt";

        /// <summary>
        /// ReadEntity reuses an entity found here by UID, and SaveEntities adds saved entities back
        /// after the commit, so later reads return the same instances.
        /// </summary>
        private readonly IEntityCache _entityCache;
        private readonly IModelEntityFactory _modelEntityFactory;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IQueryBuilder _queryBuilder;
        private readonly IDataStructService _dataStructService;
        private readonly IModelLogService _modelLogService;
        private readonly ITypedLogger<ModelEntityManager> _logger;

        /// <summary>Сущности текущего сохранения и что с ними делается</summary>
        private Dictionary<IEntity, EntityManagerActivityType> _saveMap = new Dictionary<IEntity, EntityManagerActivityType>();

        /// <summary>Транзакция, открытая StartUpdateProcess</summary>
        private SqlTransaction _updateTransaction;

        protected ModelEntityManager(
            IEntityCache entityCache,
            ISecurityService securityService,
            IModelEntityFactory modelEntityFactory,
            ISqlAdapter sqlAdapter,
            IQueryBuilder queryBuilder,
            IDataStructService dataStructService,
            IFileTable fileTable,
            IEntityIconTable entityIconTable,
            IModelLogService modelLogService,
            ITypedLogger<ModelEntityManager> logger,
            IGlobalSettings globalSettings)
            : base(dataStructService, fileTable, entityIconTable, globalSettings, securityService)
        {
            _entityCache = entityCache;
            _modelEntityFactory = modelEntityFactory;
            _sqlAdapter = sqlAdapter;
            _queryBuilder = queryBuilder;
            _dataStructService = dataStructService;
            _modelLogService = modelLogService;
            _logger = logger;
        }

        #region Hooks

        /// <summary>
        /// Called once before entities are deleted.
        /// </summary>
        protected virtual void OnBeforeDeleteEntitiesCore(IEnumerable<IEntity> entities)
        {
        }

        /// <summary>
        /// Called for each entity before it is written.
        /// </summary>
        protected virtual void OnBeforeEnqueueEntityForSaving(IEntity entity)
        {
        }

        #endregion

        /// <summary>
        /// The adapter that runs every statement of this manager.
        /// </summary>
        public override ISqlAdapter Adapter => _sqlAdapter;

        /// <summary>
        /// SaveEntities sets this for its whole run and clears it in its finally block, even when
        /// the save throws.
        /// </summary>
        public override bool IsInSaving { get; set; }

        /// <summary>
        /// Returns the map of the latest save. SaveEntities replaces it at the start of each run
        /// and never clears it, so after a save it still lists what that save did.
        /// </summary>
        public override Dictionary<IEntity, EntityManagerActivityType> GetSaveMap()
        {
            return _saveMap;
        }

        /// <summary>
        /// Fetched from the data-structure service each time it is used instead of being stored in
        /// a field.
        /// </summary>
        private IModel Model => _dataStructService.GetModel();

        #region Create

        /// <summary>
        /// The entity class comes from the factory; defaults are set for the current user before
        /// the initializer runs.
        /// </summary>
        public override IEntity CreateEntity(EntityType entityType, Action<IEntity> valuesInitializer = null)
        {
            // The creator is picked by entity type, so a type can map to its own entity class.
            var entity = _modelEntityFactory.GetCreator(entityType).CreateEntity(entityType, this);
            // Additional entity types get their defaults with no current user; other types look up
            // the user through the security service.
            var currentUser = entityType.IsAdditionalEntityType() ? null : SecurityHelper.GetCurrentUser(SecurityService, this, Model);
            entity.InitDefaults(currentUser);
            // Runs after InitDefaults, so values set by the initializer override the defaults.
            valuesInitializer?.Invoke(entity);
            return entity;
        }

        public override IArrayType<IEntity> CreateArray(EntityType entityType, IEntity owner, IRuntimePropertyInfo ownerProperty)
        {
            // The creator of the element type builds the array and binds it to its owner and owner
            // property.
            return _modelEntityFactory.GetCreator(entityType).CreateArray(ownerProperty, owner);
        }

        #endregion

        #region Read

        public override IList<IEntity> GetEntities(EntityType entityType, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null,
            int maxRecord = -1, bool refreshFromDb = false, bool loadReferencePropertyDisplayNames = true)
        {
            // A maxRecord of 0 or less means no limit: -1 leaves Top null, while 10 gives Top 10.
            // This overload always asks for all properties.
            var options = new RetrieveOptions(entityType)
            {
                Filter = filter,
                PossibleChildTypes = possibleChildTypes,
                RefreshFromDb = refreshFromDb,
                LoadAllProperties = true,
                LoadReferencePropertyDisplayNames = loadReferencePropertyDisplayNames,
                Top = maxRecord > 0 ? (int?)maxRecord : null
            };
            return GetEntities(options);
        }

        public override IList<IEntity> GetEntities(RetrieveOptions options)
        {
            // Keeps only the entities of the results and drops any extra calculated values.
            return GetEntitiesEx(options).AsEntityCollection().ToList();
        }

        /// <summary>
        /// Entities of entityType whose property refers to parent.
        /// </summary>
        public override IEnumerable<IEntity> GetEntities(EntityType entityType, IEntity parent, IRuntimePropertyInfo property,
            Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null, bool refreshFromDb = false)
        {
            // Matches rows whose property equals parent and joins this with the caller's filter by
            // And; Expression.Empty stands in when no filter is given. No row limit is passed.
            var parentFilter = Expression.Equal(Expression.EntityProperty(property.Name), Expression.Constant(parent));
            return GetEntities(entityType, (filter ?? Expression.Empty).And(parentFilter), possibleChildTypes, -1, refreshFromDb);
        }

        /// <summary>
        /// Runs the statements that the query builder makes for the options: the first result set
        /// gives the entities, the result sets of loaded array properties give their items and
        /// the result sets of catalogs give the catalog rows of each owner row (EntityResult.Catalogs).
        /// Child rows find their owner through REF_NUMBER = the owner's ROW_NUMBER; every set of
        /// options numbers its own rows.
        /// </summary>
        public override EntitiesResult GetEntitiesEx(RetrieveOptions options)
        {
            var result = new EntitiesResult(options);
            // Fills options.QueryStatements with pairs of (options, statement); their order fixes
            // the order of the result sets read below.
            _queryBuilder.GetSelectStatement(options);
            var statements = options.QueryStatements.ToList();

            // For each options, a table from row number to entity result, so that child result
            // sets can find their owner rows.
            var rowsByOptions = new Dictionary<BaseRetrieveOptions, Dictionary<long, EntityResult>>();
            // All statements go to the adapter in one call. The using disposes the select result
            // and its reader even if reading throws.
            using (var selectResult = _sqlAdapter.Select(statements.Select(pair => pair.Value)))
            {
                var reader = selectResult.Reader;
                for (var i = 0; i < statements.Count; i++)
                {
                    // Result set i belongs to statement i. If the reader runs out of result sets
                    // early, the remaining statements are left unread.
                    if (i > 0 && !reader.NextResult())
                        break;

                    var statementOptions = statements[i].Key;
                    // Compared by reference, so only the root options produce top-level entities.
                    if (statementOptions == options)
                    {
                        ReadEntities(reader, options, options.EntityType, result.Entities, GetRows(rowsByOptions, options));
                    }
                    else if (statementOptions is RetrieveProperty arrayProperty && arrayProperty.Property.IsArrayTypeProperty())
                    {
                        // A statement that matches none of the three cases is passed over without
                        // its rows being read.
                        ReadArrayItems(reader, arrayProperty, GetOwnerRows(rowsByOptions, arrayProperty, options));
                    }
                    else if (IsCatalog(statementOptions))
                    {
                        ReadCatalogItems(reader, (RetrieveOptions)statementOptions, GetOwnerRows(rowsByOptions, statementOptions, options),
                            GetRows(rowsByOptions, statementOptions));
                    }
                }
            }

            // Count equals the number of top-level results read in this call.
            result.Count = result.Entities.Count;
            return result;
        }

        /// <summary>
        /// Creates the row table for the options on first use, so the writer and later readers of
        /// those rows share one dictionary.
        /// </summary>
        private static Dictionary<long, EntityResult> GetRows(Dictionary<BaseRetrieveOptions, Dictionary<long, EntityResult>> rowsByOptions,
            BaseRetrieveOptions options)
        {
            if (!rowsByOptions.TryGetValue(options, out var rows))
            {
                rows = new Dictionary<long, EntityResult>();
                rowsByOptions.Add(options, rows);
            }
            return rows;
        }

        /// <summary>
        /// Rows of the nearest ancestor options that numbered its rows (the main options when no
        /// nearer one did).
        /// </summary>
        private static Dictionary<long, EntityResult> GetOwnerRows(Dictionary<BaseRetrieveOptions, Dictionary<long, EntityResult>> rowsByOptions,
            BaseRetrieveOptions childOptions, BaseRetrieveOptions mainOptions)
        {
            // Walks up the ParentRetrievOptions chain and takes the nearest ancestor whose rows
            // were recorded. For main > catalog > array, the array's rows look in the catalog's
            // table if it exists, and otherwise in the main options' table.
            for (var parent = childOptions.ParentRetrievOptions; parent != null; parent = parent.ParentRetrievOptions)
            {
                if (rowsByOptions.TryGetValue(parent, out var rows))
                    return rows;
            }
            return GetRows(rowsByOptions, mainOptions);
        }

        private static bool IsCatalog(BaseRetrieveOptions options)
        {
            var parent = options.ParentRetrievOptions;
            // Options count as a catalog only when they are RetrieveOptions listed among their
            // parent's Catalogs values; with no parent or no Catalogs the answer is false.
            return options is RetrieveOptions catalogOptions && parent?.Catalogs != null && parent.Catalogs.Values.Contains(catalogOptions);
        }

        private void ReadEntities(DbDataReader reader, BaseRetrieveOptions options, EntityType entityType, List<EntityResult> entities,
            Dictionary<long, EntityResult> rowsByNumber)
        {
            // Column ordinals are built once for each result set.
            var columns = GetColumns(reader);
            // Options that are not RetrieveOptions always refresh cached entities.
            var refresh = (options as RetrieveOptions)?.RefreshFromDb ?? true;
            // Fill structures are cached by row type for this result set, because all rows of one
            // set share its columns.
            var fillStructures = new Dictionary<EntityType, List<ModelEntityFillStructureElement>>();
            while (reader.Read())
            {
                var entityResult = ReadEntityResult(reader, columns, options, entityType, refresh, fillStructures);
                // Rows without a UID give no result and are not numbered.
                if (entityResult == null)
                    continue;

                entities.Add(entityResult);
                // Only rows that carry a ROW_NUMBER can own child rows: row number 3 lets a
                // catalog or array row with REF_NUMBER 3 attach to this result. If two rows share
                // a number, the later one wins.
                if (columns.TryGetValue(ROW_NUMBER_COLUMN, out var rowOrdinal) && !reader.IsDBNull(rowOrdinal))
                    rowsByNumber[Convert.ToInt64(reader.GetValue(rowOrdinal))] = entityResult;
            }
        }

        private EntityResult ReadEntityResult(DbDataReader reader, Dictionary<string, int> columns, BaseRetrieveOptions options,
            EntityType entityType, bool refresh, Dictionary<EntityType, List<ModelEntityFillStructureElement>> fillStructures)
        {
            // Null when the row has no usable UID column.
            var entity = ReadEntity(reader, columns, options.QueryStructureElement, entityType, refresh, fillStructures);
            if (entity == null)
                return null;

            var entityResult = new EntityResult(entity);
            if (options.AdditionalCalculatedValuesDefinition != null)
            {
                // Each extra calculated value is looked up under its aliased column name. A
                // missing column leaves the name out, and a database null is stored as null.
                foreach (var name in options.AdditionalCalculatedValuesDefinition.Keys)
                {
                    if (columns.TryGetValue(options.QueryStructureElement.GetCurrentAlias(name), out var ordinal))
                        entityResult.AdditionalCalculatedValues[name] = reader.IsDBNull(ordinal) ? null : reader.GetValue(ordinal);
                }
            }
            return entityResult;
        }

        /// <summary>
        /// Catalog rows carry the row number of their owner row; each owner gets the list of its
        /// rows under the catalog's options (an empty list when it has none). Catalog rows that
        /// carry their own row number can own nested catalogs and arrays.
        /// </summary>
        private void ReadCatalogItems(DbDataReader reader, RetrieveOptions catalogOptions, Dictionary<long, EntityResult> ownerRows,
            Dictionary<long, EntityResult> catalogRows)
        {
            // Every owner gets an empty list first, so an owner with no catalog rows still has an
            // entry for these options.
            foreach (var owner in ownerRows.Values)
                owner.Catalogs[catalogOptions] = new List<EntityResult>();

            var columns = GetColumns(reader);
            var fillStructures = new Dictionary<EntityType, List<ModelEntityFillStructureElement>>();
            while (reader.Read())
            {
                // Rows without a REF_NUMBER, or whose number matches no owner row, are skipped.
                if (!columns.TryGetValue(REF_NUMBER_COLUMN, out var refOrdinal) || reader.IsDBNull(refOrdinal))
                    continue;
                if (!ownerRows.TryGetValue(Convert.ToInt64(reader.GetValue(refOrdinal)), out var owner))
                    continue;

                // Catalog rows follow the catalog options' own RefreshFromDb instead of the main
                // options' setting.
                var item = ReadEntityResult(reader, columns, catalogOptions, catalogOptions.EntityType, catalogOptions.RefreshFromDb, fillStructures);
                if (item == null)
                    continue;
                ((List<EntityResult>)owner.Catalogs[catalogOptions]).Add(item);

                // Numbering catalog rows lets nested catalogs and arrays find them as owners
                // through GetOwnerRows.
                if (columns.TryGetValue(ROW_NUMBER_COLUMN, out var rowOrdinal) && !reader.IsDBNull(rowOrdinal))
                    catalogRows[Convert.ToInt64(reader.GetValue(rowOrdinal))] = item;
            }
        }

        /// <summary>
        /// Rows carry the row number of their owner; the items replace what the owner's array
        /// held.
        /// </summary>
        private void ReadArrayItems(DbDataReader reader, RetrieveProperty arrayProperty, Dictionary<long, EntityResult> rowsByNumber)
        {
            var columns = GetColumns(reader);
            // The declared element type; ReadEntity can still pick a subtype from the row's
            // EntityTypeName column.
            var elementType = arrayProperty.Property.GetArrayElementType();
            // Items grouped by owner result, kept in row order.
            var items = new Dictionary<EntityResult, List<IEntity>>();
            var fillStructures = new Dictionary<EntityType, List<ModelEntityFillStructureElement>>();
            while (reader.Read())
            {
                if (!columns.TryGetValue(REF_NUMBER_COLUMN, out var refOrdinal) || reader.IsDBNull(refOrdinal))
                    continue;
                if (!rowsByNumber.TryGetValue(Convert.ToInt64(reader.GetValue(refOrdinal)), out var owner))
                    continue;

                // Array items are always refilled from the row, even when the cache already holds
                // them.
                var item = ReadEntity(reader, columns, arrayProperty.QueryStructureElement, elementType, true, fillStructures);
                if (item == null)
                    continue;
                if (!items.TryGetValue(owner, out var list))
                {
                    list = new List<IEntity>();
                    items.Add(owner, list);
                }
                list.Add(item);
            }

            // Only owners that have at least one item here are touched; owners with no rows in
            // this result set are left as they are.
            foreach (var pair in items)
            {
                var array = arrayProperty.Property.AsArrayTypeValue(pair.Key.Entity);
                // Skipped when the owner entity has no array value for this property.
                if (array == null)
                    continue;
                array.BeginLoad();
                foreach (var item in pair.Value)
                    ((IList<IEntity>)array).Add(item);
                array.EndLoad();
            }
        }

        /// <summary>
        /// Maps column names to ordinals, ignoring case; when two columns share a name, the later
        /// ordinal wins.
        /// </summary>
        private static Dictionary<string, int> GetColumns(DbDataReader reader)
        {
            var columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < reader.FieldCount; i++)
            {
                columns[reader.GetName(i)] = i;
            }
            return columns;
        }

        /// <summary>
        /// The row's entity from the cache (filled again when refresh is asked) or a new one of the
        /// type named in the row.
        /// </summary>
        private IEntity ReadEntity(DbDataReader reader, Dictionary<string, int> columns, BaseQueryStructureElement structureElement,
            EntityType entityType, bool refresh, Dictionary<EntityType, List<ModelEntityFillStructureElement>> fillStructures)
        {
            // The UID column is looked up under the structure element's alias. A missing column or
            // a null value gives null, and the row is skipped.
            if (!columns.TryGetValue(structureElement.GetCurrentAlias(UID_COLUMN), out var uidOrdinal) || reader.IsDBNull(uidOrdinal))
                return null;
            var uid = UniqueIdentifierGuid.FromObject(reader.GetValue(uidOrdinal));

            var rowType = entityType;
            // The row's EntityTypeName can pick a subtype; a name the model does not know falls
            // back to entityType.
            if (columns.TryGetValue(structureElement.GetCurrentAlias(ENTITY_TYPE_NAME_COLUMN), out var typeOrdinal) && !reader.IsDBNull(typeOrdinal))
                rowType = Model.GetEntityType(reader.GetString(typeOrdinal)) ?? entityType;

            var entity = _entityCache.GetEntity(uid);
            // A cached entity is returned untouched unless refresh is set.
            if (entity != null && !refresh)
                return entity;

            if (entity == null)
            {
                // A new entity gets the row's UID and is cached before filling, so later rows with
                // the same UID in this read reuse it.
                entity = _modelEntityFactory.GetCreator(rowType).CreateEntity(rowType, this);
                ((IEntityExpando)entity).SetUID(uid);
                _entityCache.Add(entity);
            }

            // Keyed by the row type, so rows of different subtypes in one set each get their own
            // column map.
            if (!fillStructures.TryGetValue(rowType, out var fillStructure))
            {
                fillStructure = GetFillStructure(rowType, structureElement.GetCurrentAlias(), columns);
                fillStructures.Add(rowType, fillStructure);
            }
            entity.FillEntityFromDictionary(reader, fillStructure);
            return entity;
        }

        /// <summary>
        /// Which column holds which property: a property's column is named by its path from the
        /// table joined with "_" (a reference's own columns follow its name, e.g. "Owner_Name").
        /// </summary>
        private static List<ModelEntityFillStructureElement> GetFillStructure(EntityType entityType, string aliasPrefix,
            Dictionary<string, int> columns)
        {
            var result = new List<ModelEntityFillStructureElement>();
            foreach (var property in entityType.GetProperties(true))
            {
                // UID properties, untyped properties and array properties get no column entry
                // here; arrays are read from their own result sets.
                if (property.IsUID() || property.PropertyType == null || property.IsArrayTypeProperty())
                    continue;

                // With prefix "T1" and property Name the alias is "T1_Name"; with an empty prefix
                // it is just "Name".
                var alias = string.IsNullOrEmpty(aliasPrefix) ? property.Name : aliasPrefix + "_" + property.Name;
                var element = GetFillElement(property, alias, columns);
                if (element != null)
                    result.Add(element);
            }
            return result;
        }

        private static ModelEntityFillStructureElement GetFillElement(IRuntimePropertyInfo property, string alias, Dictionary<string, int> columns)
        {
            // An embedded property has no column of its own; its nested properties are mapped
            // under its alias.
            if (property.IsEmbeddedProperty())
            {
                var embedded = new ModelEntityFillStructureElement
                {
                    Property = property,
                    FullPropertyName = alias,
                    IsEmbeddedProperty = true,
                    ChildElements = GetFillStructure(property.PropertyType, alias, columns)
                };
                // Kept only if at least one nested property found a column.
                return embedded.ChildElements.Any() ? embedded : null;
            }

            // A property without a matching column is left out of the structure.
            if (!columns.TryGetValue(alias, out var ordinal))
                return null;

            var element = new ModelEntityFillStructureElement
            {
                Order = ordinal,
                Property = property,
                FullPropertyName = alias,
                IsBool = property.IsBoolean(),
                IsSystemProperty = property.IsSystem(),
                IsReferanceProperty = property.PropertyType.IsReferenceType,
                RefPropertyEntityType = property.PropertyType.IsReferenceType ? property.PropertyType : null
            };
            // For a reference, the referenced type's own properties are mapped under the same
            // alias, so Owner is followed by Owner_Name.
            if (element.IsReferanceProperty)
            {
                // The optional <alias>_EntityTypeName column records the type of the referenced
                // entity.
                if (columns.TryGetValue(alias + "_" + ENTITY_TYPE_NAME_COLUMN, out var typeOrdinal))
                    element.EntityTypeElement = new ModelEntityFillStructureElement { Order = typeOrdinal, IsEntityTypeName = true, FullPropertyName = alias + "_" + ENTITY_TYPE_NAME_COLUMN };
                element.ChildElements = GetFillStructure(property.PropertyType, alias, columns);
            }
            return element;
        }

        /// <summary>
        /// Each statement runs on its own and loads into the dataset table keyed by its structure
        /// element, so that table must already exist in dataSet. Returns the options in statement
        /// order.
        /// </summary>
        public override List<BaseRetrieveOptions> FillEntitiesDataSet(DataSet dataSet, RetrieveOptions options)
        {
            _queryBuilder.GetSelectStatement(options);
            var statements = options.QueryStatements.ToList();
            foreach (var statement in statements)
            {
                var table = _sqlAdapter.ExecuteQueryToDatatable(statement.Value.Write(_sqlAdapter), statement.Value.Parameters);
                dataSet.Tables[statement.Key.QueryStructureElement.GetTableKey()].Load(table.CreateDataReader());
            }
            return statements.Select(pair => pair.Key).ToList();
        }

        public override string GetEntitiesDataTableSelectQuery(RetrieveOptions options)
        {
            // Builds the statements but returns only the main query's SQL text.
            _queryBuilder.GetSelectStatement(options);
            return options.Query.Write(_sqlAdapter);
        }

        public override int GetEntitiesCount(EntityType entityType, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null)
        {
            // Counting needs no property columns, so LoadAllProperties is off.
            return GetEntitiesCount(new RetrieveOptions(entityType) { Filter = filter, PossibleChildTypes = possibleChildTypes, LoadAllProperties = false });
        }

        /// <summary>
        /// Counts the rows of the options' select; its ordering and paging are dropped.
        /// </summary>
        public override int GetEntitiesCount(RetrieveOptions retrieveOptions)
        {
            // Changes the caller's options: ordering and paging are cleared before the select is
            // built.
            retrieveOptions.OrderBy = null;
            retrieveOptions.PageIndex = null;
            retrieveOptions.RecordOffset = null;
            retrieveOptions.RecordCount = null;
            _queryBuilder.GetSelectStatement(retrieveOptions);
            var query = retrieveOptions.Query;
            // Sort columns are also removed from the built query, since the count reads it as a
            // derived table.
            query.SortColumns.Clear();
            // Gives select count(*) from (<select>) as counted and reads its single cell.
            var table = _sqlAdapter.ExecuteQueryToDatatable($"select count(*) from ({query.Write(_sqlAdapter)}) as counted", query.Parameters);
            return Convert.ToInt32(table.Rows[0][0]);
        }

        public override DataTable GetDataGroupedByAllSelectedColumns(RetrieveOptions options)
        {
            _queryBuilder.GetSelectStatement(options, true);
            return _sqlAdapter.ExecuteQueryToDatatable(options.Query.Write(_sqlAdapter), options.Query.Parameters);
        }

        public override DateTime GetServerDateTime()
        {
            return _sqlAdapter.GetServerDateTime();
        }

        /// <summary>
        /// A cached entity is returned as it is unless a refresh or properties it lacks are asked
        /// for; otherwise the entity is read (or read again) from the database.
        /// </summary>
        public override IEntity GetEntity(IUniqueIdentifier id, EntityType entityType = null, bool loadAllProperties = true,
            bool refreshFromDb = false, List<string> propertiesToLoad = null, EntityType commonType = null, bool runAsAdministrator = false,
            bool loadLargeObjectProperties = false)
        {
            // A null id gives null without touching the database.
            if (id == null)
                return null;

            var cached = _entityCache.GetEntity(id);
            // A partly loaded cached entity goes to the database when loadAllProperties is true,
            // and is returned as it is when loadAllProperties is false.
            if (cached != null && !refreshFromDb && (!loadAllProperties || cached.IsFullLoaded))
                return cached;

            // The type is taken from the argument, then from the cached entity, then from the type
            // name the adapter stores for the id; if none is found, the result is null.
            var type = entityType ?? cached?.EntityType ?? Model.GetEntityType(_sqlAdapter.GetEntityTypeName(id));
            if (type == null)
                return null;

            // Reads by UID with refresh on, so a cached instance is refilled in place.
            // PossibleChildTypes covers commonType (or the type) and all its subtypes, so a row of
            // a subtype is still read.
            var options = new RetrieveOptions(type)
            {
                UidList = new[] { id },
                RefreshFromDb = true,
                RunAsAdministrator = runAsAdministrator,
                LoadAllProperties = loadAllProperties && propertiesToLoad == null,
                PossibleChildTypes = (commonType ?? type).GetChildTypesAndSelf().ToList()
            };
            // Named properties turn LoadAllProperties off and are added to the options instead.
            if (propertiesToLoad != null)
            {
                options.AddProperties(type, propertiesToLoad);
            }
            // The first entity read, or null when no row matched.
            return GetEntitiesEx(options).AsEntityCollection().FirstOrDefault();
        }

        public override IEntity GetArrayEmbeddedEntity(IUniqueIdentifier id, EntityType entityType)
        {
            // Returns the cached instance if there is one, otherwise a full read.
            return _entityCache.GetEntity(id) ?? GetEntity(id, entityType);
        }

        public override IEntity TryGetEntityFromCache(IUniqueIdentifier id)
        {
            return _entityCache.GetEntity(id);
        }

        public override void LoadEntity(IEntity entity, Expression filter)
        {
            var options = new RetrieveOptions(entity.EntityType)
            {
                UidList = new[] { entity.UID },
                Filter = filter,
                RefreshFromDb = true,
                LoadAllProperties = true
            };
            // The result is discarded; the effect comes from ReadEntity refilling whichever
            // instance the cache holds for this UID.
            GetEntitiesEx(options);
        }

        public override IEntityAsyncCollection<EntityResult> GetAsyncEntitiesCollection(RetrieveOptions options)
        {
            // The task is created but not started here; starting it is left to whoever holds
            // collection.Task.
            var collection = new EntityAsyncCollection();
            collection.Task = new Task(() =>
            {
                try
                {
                    // Results are pushed only after the whole read finishes, and loading is then
                    // marked complete.
                    foreach (var entityResult in GetEntitiesEx(options).Entities)
                    {
                        collection.AddEntityResult(entityResult);
                    }
                    collection.EndEntitiesLoading();
                }
                catch (Exception e)
                {
                    // Errors are logged and passed to the collection instead of being rethrown
                    // from the task.
                    _logger.Instance.Error(e);
                    collection.NotifyOnError(e);
                }
            });
            return collection;
        }

        /// <summary>
        /// The expressions are calculated by the database over one row of the model root type.
        /// </summary>
        public override Dictionary<string, object> CalculateExpressions(Dictionary<string, Expression> expressions)
        {
            // Top 1 with no property columns: one row of the root type carries the expressions as
            // extra calculated columns. If no row comes back, an empty dictionary is returned.
            var options = new RetrieveOptions(Model.GetModelRootEntityType())
            {
                AdditionalCalculatedValuesDefinition = expressions,
                LoadAllProperties = false,
                Top = 1
            };
            // Both a missing row and missing values give an empty dictionary rather than null.
            return GetEntitiesEx(options).Entities.FirstOrDefault()?.AdditionalCalculatedValues ?? new Dictionary<string, object>();
        }

        #endregion

        #region Numbers

        public override int GetNextNumber(string entityTypeName, IEntity parentEntity)
        {
            // Numbers are kept per entity type name and, when a parent is given, per parent UID; a
            // null parent passes a null UID.
            return _sqlAdapter.GetNextNumber(entityTypeName, parentEntity?.UID);
        }

        public override int GetCurrentNumber(string entityTypeName, IEntity parentEntity)
        {
            return _sqlAdapter.GetCurrentNumber(entityTypeName, parentEntity?.UID);
        }

        public override void SetCurrentNumber(string entityTypeName, IEntity parentEntity, int number)
        {
            _sqlAdapter.SetCurrentNumber(entityTypeName, parentEntity?.UID, number);
        }

        #endregion

        #region Write

        public override IUniqueIdentifier SaveEntity(IEntity entity, bool refreshAfterSave = false)
        {
            // Returns the UID of the saved entity, or null when entity is null, because null
            // entries are filtered out.
            return SaveEntities(new[] { entity }, refreshAfterSave: refreshAfterSave).FirstOrDefault();
        }

        /// <summary>
        /// All statements (the entities, their triggers and the stored calculated values) run in
        /// one transaction; a new entity keeps the predefined UID it was written with.
        /// </summary>
        public override IEnumerable<IUniqueIdentifier> SaveEntities(IEnumerable<IEntity> entities, bool enableUserCancelation = true,
            bool refreshAfterSave = false, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null)
        {
            // Null entries are dropped; the result lists UIDs in the order of the remaining
            // entities.
            var entityList = entities.Where(entity => entity != null).ToList();
            var saveMap = new Dictionary<IEntity, EntityManagerActivityType>();
            // The new map is published before any hook runs and is filled as statements are built,
            // so GetSaveMap shows this save's progress.
            IsInSaving = true;
            _saveMap = saveMap;
            try
            {
                foreach (var entity in entityList)
                {
                    // Hooks run for every entity before any statement is built and outside the
                    // transaction.
                    OnBeforeEnqueueEntityForSaving(entity);
                    (entity as ISavableObject)?.OnBeforeSave();
                }

                var newUids = new Dictionary<IEntity, IUniqueIdentifier>();
                // Joins the update-process transaction when one is open; only a transaction opened
                // here is committed or rolled back here.
                var transaction = _updateTransaction ?? _sqlAdapter.OpenTransaction();
                try
                {
                    foreach (var entity in entityList)
                    {
                        if (entity.IsDeleted)
                        {
                            // A deleted entity that was never stored needs no statement and gets
                            // no map entry.
                            if (!entity.IsNew)
                            {
                                transaction.Delete(_queryBuilder.GetDeleteEntityQuery(entity));
                                saveMap[entity] = EntityManagerActivityType.Delete;
                            }
                        }
                        else if (entity.IsNew)
                        {
                            // The UID, or the predefined UID, is taken before the insert and set
                            // on the entity only after a successful commit.
                            newUids[entity] = entity.GetUIDOrPredefinedUID();
                            var saveQuery = _queryBuilder.GetInsertStatement(entity);
                            Execute(transaction, saveQuery.PrimaryQueries);
                            saveMap[entity] = EntityManagerActivityType.Add;
                            // Array elements written with the owner enter the map with their own
                            // activity.
                            foreach (var arrayEntity in saveQuery.ArrayEntities)
                                saveMap[arrayEntity.Key] = arrayEntity.Value;
                        }
                        else if (entity.IsChanged)
                        {
                            // Entities that are neither new, deleted nor changed produce no
                            // statement and stay out of the map.
                            var saveQuery = _queryBuilder.GetUpdateStatement(entity);
                            Execute(transaction, saveQuery.PrimaryQueries);
                            saveMap[entity] = EntityManagerActivityType.Edit;
                            foreach (var arrayEntity in saveQuery.ArrayEntities)
                                saveMap[arrayEntity.Key] = arrayEntity.Value;
                        }
                    }

                    // Trigger statements cover only the listed entities that got a map entry, and
                    // they run after all entity statements.
                    Execute(transaction, _queryBuilder.GetTriggerQueries(entityList.Where(saveMap.ContainsKey)));
                    if (refreshSaveCalculatedPropertiesEntities != null)
                        Execute(transaction, _queryBuilder.GetRefreshSaveCalculatedPropertiesStatement(refreshSaveCalculatedPropertiesEntities));

                    if (transaction != _updateTransaction)
                        transaction.Commit();
                }
                catch
                {
                    if (transaction != _updateTransaction)
                        transaction.Rollback();
                    // Rethrows after the rollback, so the UID setting, AcceptChanges, caching and
                    // logging below are skipped on failure.
                    throw;
                }

                foreach (var pair in newUids)
                {
                    ((IEntityExpando)pair.Key).SetUID(pair.Value);
                }

                // Every saved entity, array elements included, accepts its changes and is cached;
                // deleted entities skip this step.
                foreach (var pair in saveMap)
                {
                    if (pair.Value == EntityManagerActivityType.Delete)
                        continue;
                    ((IChangeTracking)pair.Key).AcceptChanges();
                    _entityCache.Add(pair.Key);
                }

                // After-save callbacks and log entries go only to the entities passed in, not to
                // array elements added by the query builder.
                foreach (var pair in saveMap.Where(pair => entityList.Contains(pair.Key)))
                {
                    (pair.Key as ISavableObject)?.OnAfterSave(pair.Value);
                    _modelLogService.AddLogAction(GetLogAction(pair.Value), pair.Key, pair.Value);
                }

                // Reloads each entity that is not deleted from the database after the commit.
                if (refreshAfterSave)
                {
                    foreach (var entity in entityList.Where(entity => !entity.IsDeleted))
                        RefreshEntity(entity);
                }

                return entityList.Select(entity => entity.UID).ToList();
            }
            finally
            {
                // Cleared even when the save throws; the save map stays as it was.
                IsInSaving = false;
            }
        }

        public override bool DeleteEntity(IEntity entity, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true)
        {
            return DeleteEntities(new[] { entity }, refreshSaveCalculatedPropertiesEntities, runBeforeDelete);
        }

        public override bool DeleteEntities(IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true)
        {
            // New and null entities are dropped; with nothing left, no transaction is opened and
            // false is returned.
            var entityList = entities.Where(entity => entity != null && !entity.IsNew).ToList();
            if (!entityList.Any())
                return false;

            // The batch hook runs before the transaction; runBeforeDelete false skips only the
            // per-entity OnBeforeDelete.
            OnBeforeDeleteEntitiesCore(entityList);
            foreach (var entity in entityList)
            {
                if (runBeforeDelete)
                    entity.OnBeforeDelete();
            }

            var transaction = _updateTransaction ?? _sqlAdapter.OpenTransaction();
            try
            {
                // IsDeleted is set on each entity while the list is built, before the trigger
                // queries are made, so the triggers see the entities as deleted; the triggers run
                // before the rows are deleted.
                Execute(transaction, _queryBuilder.GetTriggerQueries(entityList.Select(entity => { entity.IsDeleted = true; return entity; }).ToList()));
                foreach (var entity in entityList)
                {
                    transaction.Delete(_queryBuilder.GetDeleteEntityQuery(entity));
                }
                if (refreshSaveCalculatedPropertiesEntities != null)
                    Execute(transaction, _queryBuilder.GetRefreshSaveCalculatedPropertiesStatement(refreshSaveCalculatedPropertiesEntities));

                // Commits only a transaction opened here; inside an update process, ending the
                // transaction is left to CommitUpdateProcess or RollbackUpdateProcess.
                if (transaction != _updateTransaction)
                    transaction.Commit();
            }
            catch
            {
                if (transaction != _updateTransaction)
                    transaction.Rollback();
                throw;
            }

            // Callbacks and log entries are made only after all statements have run without
            // throwing.
            foreach (var entity in entityList)
            {
                (entity as ISavableObject)?.OnAfterSave(EntityManagerActivityType.Delete);
                _modelLogService.AddLogAction(LogAction.RemoveRecord, entity, EntityManagerActivityType.Delete);
            }
            return true;
        }

        public override void DeleteEntities(EntityType entityType)
        {
            // No hooks, triggers, cache changes or log entries are made here; the statement goes
            // straight to the adapter, outside _updateTransaction.
            _sqlAdapter.Delete(_queryBuilder.GetDeleteEntitiesQuery(entityType, Expression.Empty));
        }

        private static LogAction GetLogAction(EntityManagerActivityType activityType)
        {
            // Any activity other than Add or Delete is logged as an edit.
            switch (activityType)
            {
                case EntityManagerActivityType.Add:
                    return LogAction.AddRecord;
                case EntityManagerActivityType.Delete:
                    return LogAction.RemoveRecord;
                default:
                    return LogAction.EditRecord;
            }
        }

        /// <summary>
        /// Each statement through the executor method of its kind; any other statement as its
        /// SQL text with its parameters.
        /// </summary>
        private void Execute(SqlTransaction transaction, IEnumerable<SqlQueryBase> queries)
        {
            foreach (var query in queries)
            {
                // Cases are tested in order, so a query matching several of these types goes to
                // the first of them.
                switch (query)
                {
                    case SqlInsertQuery insertQuery:
                        // The insert's reader, if any, is closed at once and its rows are not
                        // used.
                        transaction.Insert(insertQuery)?.Close();
                        break;
                    case SqlInsertFromQuery insertFromQuery:
                        transaction.Insert(insertFromQuery);
                        break;
                    case SqlUpdateQuery updateQuery:
                        transaction.Update(updateQuery);
                        break;
                    case SqlDeleteQuery deleteQuery:
                        transaction.Delete(deleteQuery);
                        break;
                    case SqlDeleteStoredProcedure deleteProcedure:
                        transaction.Delete(deleteProcedure);
                        break;
                    case SqlSelectQuery selectQuery:
                        // The select runs for its effect, and its reader is closed unread.
                        transaction.Select(selectQuery).Close();
                        break;
                    default:
                        // Other statements run as SQL text with their parameters.
                        transaction.ExecuteQuery(query.Write(_sqlAdapter), query.Parameters);
                        break;
                }
            }
        }

        #endregion

        #region Refresh

        public override void RefreshEntity(IEntity entity)
        {
            // Does nothing for a null entity or an entity without a UID.
            if (entity?.UID == null)
                return;
            // Forces a full read from the database, which refills the cached instance.
            GetEntity(entity.UID, entity.EntityType, true, true);
        }

        public override void Refresh()
        {
            // Drops every cached entity, so later reads create new instances.
            _entityCache.Clear();
        }

        #endregion

        #region Update process

        public override void StartUpdateProcess()
        {
            // Until commit or rollback, SaveEntities and DeleteEntities run inside this
            // transaction and leave ending it to the two methods below.
            _updateTransaction = _sqlAdapter.OpenTransaction();
        }

        public override void CommitUpdateProcess()
        {
            _updateTransaction?.Commit();
            // Cleared so that later saves open their own transactions again.
            _updateTransaction = null;
        }

        public override void RollbackUpdateProcess()
        {
            _updateTransaction?.Rollback();
            _updateTransaction = null;
        }

        #endregion

        /// <summary>
        /// The versions kept in the history tables, each with the moment it was replaced and the
        /// values of the properties it had.
        /// </summary>
        public override IEnumerable<HistoryEntity> GetChangeHistory(EntityType entityType, IUniqueIdentifier id)
        {
            // Null means the type keeps no history, and an empty sequence is returned.
            var query = _queryBuilder.GetHistorySelectStatement(entityType, id);
            if (query == null)
                return Enumerable.Empty<HistoryEntity>();

            var result = new List<HistoryEntity>();
            using (var selectResult = _sqlAdapter.Select(query))
            {
                var reader = selectResult.Reader;
                var columns = GetColumns(reader);
                while (reader.Read())
                {
                    // Every column except the history date goes into the values, with database
                    // nulls stored as null.
                    var values = columns.Where(column => column.Key != HISTORY_DATE_COLUMN)
                        .ToDictionary(column => column.Key, column => reader.IsDBNull(column.Value) ? null : reader.GetValue(column.Value));
                    // The history date column must be present and not null in every row.
                    var historyAt = reader.GetDateTime(columns[HISTORY_DATE_COLUMN]);
                    // ModifiedAt falls back to the history date when the column is missing or
                    // null.
                    var modifiedAt = columns.TryGetValue(MODIFIED_AT_COLUMN, out var modifiedOrdinal) && !reader.IsDBNull(modifiedOrdinal)
                        ? reader.GetDateTime(modifiedOrdinal)
                        : historyAt;
                    result.Add(new HistoryEntity(id, entityType, historyAt, modifiedAt, values));
                }
            }
            return result;
        }

        public override DateTime? GetDBSyncTime()
        {
            return _sqlAdapter.GetDBSyncTime();
        }

        public override DateTime? GetDbSyncTimeForNode(int nodeCode)
        {
            return _sqlAdapter.GetDbSyncTimeForNode(nodeCode);
        }
    }
}
