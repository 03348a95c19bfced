/*
 * Translates entity objects and retrieval options into SQL statement object trees:
 * stored-procedure delete calls, insert and update statements with optional history copies,
 * trigger queries, refresh queries for saved calculated properties, and select queries. Insert and
 * update walk the entity type's persistent order, splitting columns across tables and appending
 * every statement to one SaveEntityQueryResult. Select building mutates the RetrieveOptions it is
 * given: it fills PropertiesToLoad, grows the QueryStructureElement tree that hands out aliases,
 * and records each generated query in the shared QueryStatements dictionary. Array, catalog and
 * recursive parts call GetSelectStatement again on derived options and wrap the results around
 * temporary tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using NLog;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Holds only read-only service references and constants, so an instance keeps no per-call
    /// state; everything a call produces lives in the result object or in the options passed in.
    /// </summary>
    public class QueryBuilder : IQueryBuilder
    {
        /// <summary>
        /// Audit column names skipped while copying entity values, because the insert and update
        /// paths write these columns themselves from the entity's audit fields at the base-table
        /// stage.
        /// </summary>
        private static readonly IEnumerable<string> _systemProps = new[] { "CreatedAt", "CreatedBy", "ModifiedAt", "ModifiedBy" };
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ISecurityService _securityService;
        private readonly ICalculationToSql _calculationToSql;
        private readonly ITriggersService _triggersService;
        private readonly ISystemSettings _systemSettings;
        /// <summary>
        /// Only used to warn when an additional calculated value cannot be turned into SQL.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Schema of entity tables, the v&lt;Type&gt; views and the delete procedures; history
        /// table names are also built as "model.&lt;Type&gt;" inside the history schema.
        /// </summary>
        public const string MODEL_SCHEME_NAME = "model";
        /// <summary>
        /// Schema holding array link tables such as
        /// Array_&lt;Property&gt;_&lt;Declaring&gt;_&lt;Element&gt;, and the element views of
        /// additional-type arrays.
        /// </summary>
        public const string DALRITOR_SCHEME_NAME = "dalritor";
        /// <summary>
        /// Suffix for the stored column of a property that is calculated in some type: property
        /// Total is written to and read from column Total_Persistent.
        /// </summary>
        public const string PERSISTENT_STRING = "Persistent";
        /// <summary>
        /// Prefix for the alias of an array link table in selects: element alias t_a_Tags gives
        /// link alias Arrayt_a_Tags.
        /// </summary>
        public const string ARRAY_STRING = "Array";

        /// <summary>
        /// Name of the primary key column, used in every join, link and delete condition built
        /// here.
        /// </summary>
        public const string THIS_UID = "UID";
        /// <summary>
        /// Alias under which catalog and array wrapper queries return the parent row's _RowNum,
        /// tying each child row to the temp-table row it belongs to.
        /// </summary>
        public const string REF_NUMBER = "__ref_UID_";
        /// <summary>
        /// Alias of the ROW_NUMBER() column added to queries written into a temp table, numbered
        /// over the query's sort columns or, when unsorted, over UID.
        /// </summary>
        public const string ROW_NUMBER = "_RowNum";

        public QueryBuilder(ISqlAdapter sqlAdapter, ISecurityService securityService, ICalculationToSql calculationToSql, ITriggersService triggersService, ITypedLogger<QueryBuilder> logger, ISystemSettings systemSettings)
        {
            _sqlAdapter = sqlAdapter;
            _securityService = securityService;
            _calculationToSql = calculationToSql;
            _triggersService = triggersService;
            _systemSettings = systemSettings;
            // The typed wrapper is unwrapped once here; later code calls the logger instance
            // directly.
            _logger = logger.Instance;
        }

        #region Queries for delete

        /// <summary>
        /// Создает запрос для удаления.
        /// </summary>
        public SqlDeleteStoredProcedure GetDeleteEntityQuery(IEntity entity)
        {
            //Для обычного удаления передаем только UID.
            var parameters = new List<SqlStoredProcedureParameter>
            {
                new SqlStoredProcedureParameterForObjectValues(THIS_UID, entity.UID.ToString()),
                new SqlStoredProcedureParameterForObjectValues("userSid", _securityService.AuthenticationService.Identity.UID.ToString()),
                new SqlStoredProcedureParameterForObjectValues("invokedByClient", 1)
            };

            // Calls model.[Delete_<Type>_byId], e.g. model.[Delete_Order_byId] for type Order,
            // with the UID, the current user's UID as userSid and invokedByClient = 1. Building
            // the parameters reads the current identity's UID, so a call without an authenticated
            // identity throws before this point.
            return new SqlDeleteStoredProcedure
            {
                StoredProcedureName = new SqlAliasableObject(MODEL_SCHEME_NAME, $"[Delete_{entity.EntityType.Name}_byId]"),
                Parameters = parameters
            };
        }

        /// <summary>
        /// Создает запрос для удаления сущностей по их UID.
        /// </summary>
        public IEnumerable<SqlDeleteStoredProcedure> GetDeleteEntitiesQuery(EntityType entityType, IEnumerable<IUniqueIdentifier> entityIdsList)
        {
            // Always returns a list with exactly one procedure call: all UIDs travel together in a
            // single table-valued parameter.
            var result = new List<SqlDeleteStoredProcedure>();
            var parameters = new List<SqlStoredProcedureParameter>();

            // The one-column table must match the Guid column layout of model.IdsListType, the
            // user-defined table type named in the parameter below.
            var idsTable = new DataTable();
            idsTable.Columns.Add("uid", typeof(Guid));
            // Each element is cast to UniqueIdentifierGuid; an identifier of any other
            // IUniqueIdentifier implementation fails the cast and throws InvalidCastException.
            foreach (UniqueIdentifierGuid entityUid in entityIdsList)
            {
                // Identifiers whose string form is empty are left out; an empty or fully skipped
                // input still yields one call with an empty table.
                if (!string.IsNullOrEmpty(entityUid.ToString()))
                {
                    var row = idsTable.NewRow();
                    row[0] = entityUid.Guid;
                    idsTable.Rows.Add(row);
                }
            }

            // The type name gives the table-valued parameter its SQL type, model.IdsListType.
            parameters.Add(new SqlStoredProcedureParameterForObjectValues("idsList", idsTable, $"{MODEL_SCHEME_NAME}.IdsListType"));

            parameters.Add(new SqlStoredProcedureParameterForObjectValues("userSid", _securityService.AuthenticationService.Identity.UID.ToString()));
            parameters.Add(new SqlStoredProcedureParameterForObjectValues("invokedByClient", 1));
            // Calls model.[Delete_<Type>_byIds], e.g. model.[Delete_Order_byIds] for type Order,
            // with the same userSid and invokedByClient values as the single delete.
            var deleteProcedure = new SqlDeleteStoredProcedure
            {
                StoredProcedureName = new SqlAliasableObject(MODEL_SCHEME_NAME, $"[Delete_{entityType.Name}_byIds]"),
                Parameters = parameters
            };
            result.Add(deleteProcedure);
            return result;
        }

        /// <summary>
        /// Создает запросы для удаления сущностей.
        /// </summary>
        /// <param name="entityType">Тип удаляемых сущностей</param>
        /// <param name="filter">Фильтр</param>
        public SqlDeleteStoredProcedure GetDeleteEntitiesQuery(EntityType entityType, Expression filter)
        {
            var parameters = new List<SqlStoredProcedureParameter>();

            // Builds SELECT t.EntityTypeName, t.UID FROM model.v<Type> t; the filter becomes its
            // WHERE clause and the whole statement is handed to the procedure as SQL text.
            var sqlStatement = new SqlSelectQuery
            {
                From = new SqlFromClause
                {
                    Tables = new SqlFromTableList
                    {
                        new SqlFromTable($"v{entityType.Name}", "t", MODEL_SCHEME_NAME)
                    }
                },
                Columns = new List<SqlStatement>
                    {
                        new SqlAliasableObject("t", "EntityTypeName"),
                        new SqlAliasableObject("t", THIS_UID)
                    }
            };
            // The context binds the filter expression to alias t of the view, so property
            // references in the filter resolve to columns of t and the filtered type is both
            // function and main type.
            var calculationContext = new CalculationFormatterContext(_sqlAdapter, _securityService, _systemSettings)
            {
                FunctionType = entityType,
                MainType = entityType,
                UseViews = true,
                MainAlias = "t",
                SelectQuery = sqlStatement,
                Aliases = new RootQueryStructureElement(entityType) { Alias = "t" },
                UidParameter = new SqlAliasableObject("t", THIS_UID)
            };

            // Conversion reports success through conditionSuccess; the second out value is not
            // needed here. Optimize simplifies the generated tree before it is attached to the
            // condition.
            SqlStatement whereStatement = _calculationToSql.ExpressionToSql(filter, calculationContext, out var conditionSuccess, out var _, false).Optimize();
            // A filter that cannot be expressed in SQL aborts with an ArgumentException carrying
            // the localized resource message, so no procedure call is built for it.
            if (!conditionSuccess) { throw new ArgumentException(Resources.GetWhere_IncorrectWhere); }

            var condition = sqlStatement.Condition;

            // A result that is not a condition object is wrapped in SqlCustomCondition so it can
            // still be AND-ed into the WHERE clause.
            condition.And(whereStatement is SqlConditionBase ? whereStatement as SqlConditionBase : new SqlCustomCondition { InnerStatement = whereStatement });

            // The adapter renders the select to SQL text, which model.[Delete_<Type>_byFilter]
            // receives in its filter parameter together with userSid and invokedByClient = 1.
            parameters.Add(new SqlStoredProcedureParameterForObjectValues("filter", _sqlAdapter.Write(sqlStatement)));
            parameters.Add(new SqlStoredProcedureParameterForObjectValues("userSid", _securityService.AuthenticationService.Identity.UID.ToString()));
            parameters.Add(new SqlStoredProcedureParameterForObjectValues("invokedByClient", 1));

            return new SqlDeleteStoredProcedure
            {
                StoredProcedureName = new SqlAliasableObject(MODEL_SCHEME_NAME, $"[Delete_{entityType.Name}_byFilter]"),
                Parameters = parameters
            };
        }

        #endregion

        #region GetInsertStatement

        /// <summary>
        /// Returns the insert queries for the entity's own tables and its array links; when the
        /// type is version-controlled and ignoreVersionControl is false, the same insert is built a
        /// second time into the history schema. Array elements of additional types are inserted
        /// through this method with ignoreVersionControl set to true.
        /// </summary>
        public SaveEntityQueryResult GetInsertStatement(IEntity entity, string tableName = null, bool ignoreVersionControl = false)
        {
            SaveEntityQueryResult result = new SaveEntityQueryResult();

            // First pass: entity rows go to model.<Type>, additional array element rows to
            // dalritor tables, and the per-query callback adds nothing.
            FillInsertStatement(entity, result, entityTypeName => new SqlAliasableObject(MODEL_SCHEME_NAME, entityTypeName), query => { }, tableName, entityTypeNameUpper => new SqlAliasableObject(DALRITOR_SCHEME_NAME, entityTypeNameUpper));

            if (!ignoreVersionControl && entity.EntityType.GetVersionControl())
            {
                // History rows go to the "history" schema under a table named "model.<type>" or
                // "dalritor.<type>". Only non-additional types get the H_DateFrom timestamp.
                FillInsertStatement(entity, result, entityTypeName => new SqlAliasableObject("history", "model." + entityTypeName), query =>
                {
                    if (!entity.EntityType.IsAdditionalEntityType())
                    {
                        // DateTime.Now is read separately for each history query this callback is
                        // applied to, in local time.
                        AddPropertyToSqlStatement(query, "H_DateFrom", DateTime.Now);
                    }
                }, tableName, entityTypeName => new SqlAliasableObject("history", "dalritor." + entityTypeName));
            }

            return result;
        }

        #endregion

        #region GetTriggerQueries

        /// <summary>
        /// Groups entities by their exact EntityType and gathers the trigger queries of each group,
        /// in the order the groups first appear.
        /// </summary>
        public IEnumerable<SqlQueryBase> GetTriggerQueries(IEnumerable<IEntity> entities)
        {
            var result = new List<SqlQueryBase>();

            foreach (var entitiesByType in entities.GroupBy(e => e.EntityType))
            {
                result.AddRange(GetTriggerQueries(entitiesByType, entitiesByType.Key));
            }

            return result;
        }

        /// <summary>
        /// Insert triggers get entities that are new and not deleted, update triggers those that
        /// already exist and are not deleted, delete triggers every deleted entity; a new entity
        /// marked deleted therefore reaches only delete triggers. Each trigger appends its queries
        /// to the shared list in the order insert, update, delete.
        /// </summary>
        private IEnumerable<SqlQueryBase> GetTriggerQueries(IEnumerable<IEntity> entities, EntityType entityType)
        {
            // Triggers are looked up with inheritance, so triggers declared on base types also
            // apply to this type. The lookup runs once per trigger kind and each list is
            // materialized before use.
            var insertTriggers = _triggersService.GetAllTriggersForTypeWithInheritance(entityType)
                .OfType<IOnSaveTrigger>()
                .Where(it => it.Insert)
                .ToList();
            var updateTriggers = _triggersService.GetAllTriggersForTypeWithInheritance(entityType)
                .OfType<IOnSaveTrigger>()
                .Where(it => it.Update)
                .ToList();
            var deleteTriggers = _triggersService.GetAllTriggersForTypeWithInheritance(entityType)
                .OfType<IOnDeleteTrigger>()
                .ToList();

            var resultList = new List<SqlQueryBase>();

            if (insertTriggers.Count > 0)
            {
                // Entities are filtered only when at least one insert trigger exists, and the
                // triggers run only when some entity matched.
                var insertedEntities = entities.Where(e => e.IsNew && !e.IsDeleted).ToList();
                if (!insertedEntities.Empty())
                {
                    foreach (IOnSaveTrigger trigger in insertTriggers)
                    {
                        // Each trigger receives this builder and the adapter, so it can build its
                        // own statements and add them to resultList.
                        trigger.GenerateTriggerQuery(entityType, insertedEntities, resultList, this, _sqlAdapter);
                    }
                }
            }
            if (updateTriggers.Count > 0)
            {
                var updatedEntities = entities.Where(e => !e.IsNew && !e.IsDeleted).ToList();
                if (!updatedEntities.Empty())
                {
                    foreach (IOnSaveTrigger trigger in updateTriggers)
                    {
                        // The same save-trigger interface serves both cases; update: true tells it
                        // the entities already exist.
                        trigger.GenerateTriggerQuery(entityType, updatedEntities, resultList, this, _sqlAdapter, update: true);
                    }
                }
            }
            // Delete triggers are every IOnDeleteTrigger of the type; unlike save triggers they
            // carry no insert or update flag to filter on.
            if (!deleteTriggers.Empty())
            {
                var deletedEntities = entities.Where(e => e.IsDeleted).ToList();
                if (!deletedEntities.Empty())
                {
                    foreach (IOnDeleteTrigger trigger in deleteTriggers)
                    {
                        trigger.GenerateTriggerQuery(entityType, deletedEntities, resultList, this, _sqlAdapter);
                    }
                }
            }

            return resultList;
        }

        #endregion

        #region GetUpdate Statement

        /// <summary>
        /// Builds update statements from changed values only; a version-controlled type also gets a
        /// history insert built from all current values, so each history row is a complete
        /// snapshot.
        /// </summary>
        public SaveEntityQueryResult GetUpdateStatement(IEntity entity, string tableName = null)
        {
            var result = new SaveEntityQueryResult();
            // Update queries are appended first, so the result lists the update before the history
            // insert.
            FillUpdateStatement(entity, result, tableName);

            if (entity.EntityType.GetVersionControl())
            {
                // Unlike GetInsertStatement there is no switch for skipping history here; version
                // control of the type alone decides.
                FillInsertStatement(entity, result, entityTypeName => new SqlAliasableObject("history", "model." + entityTypeName), query =>
                {
                    if (!entity.EntityType.IsAdditionalEntityType())
                    {
                        AddPropertyToSqlStatement(query, "H_DateFrom", DateTime.Now);
                    }
                }, tableName, entityTypeName => new SqlAliasableObject("history", "dalritor." + entityTypeName));
            }

            return result;
        }

        #endregion

        #region FillStatement

        /// <summary>
        /// Walks the persistent order of the entity's type and distributes columns over insert
        /// queries: BaseTable sets the table of the current query, WithoutTable adds columns to the
        /// current query, and CommonTable closes the current query and opens one for the general
        /// type's table. Example: X BaseTable, Y WithoutTable, Z CommonTable yields an insert into
        /// X carrying X and Y columns and an insert into Z carrying Z columns, both with the same
        /// UID.
        /// </summary>
        private void FillInsertStatement(IEntity entity, SaveEntityQueryResult result, Func<string, SqlAliasableObject> getTableFunc, Action<SqlInsertQuery> addToQuery, string tableName = null, Func<string, SqlAliasableObject> getArrayTableFunc = null)
        {
            // All values, not only changed ones, are inserted.
            PropertyValueDictionaryInt values = entity.GetAllValues();
            OrderedDictionary<EntityType, StoringMode> persistentOrder = entity.EntityType.GetPersistentOrder();
            var query = new SqlInsertQuery
            {
                Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
            };
            foreach (KeyValuePair<EntityType, StoringMode> typeStoringModePair in persistentOrder)
            {
                StoringMode storingMode = typeStoringModePair.Value;
                switch (storingMode)
                {
                    case StoringMode.BaseTable:
                        EntityType entityType = typeStoringModePair.Key;
                        // Properties are added before the callback runs and before Table is set,
                        // so callback columns such as H_DateFrom follow the property columns.
                        this.AddPropertiesOfTypeToInsertStatement(entity, entityType, query, values,
                            result, typeStoringModePair.Value, getArrayTableFunc, addToQuery);
                        addToQuery(query);
                        // getTableFunc decides the target: model.<Type> for the live row, or
                        // history with table name "model.<Type>" for the history copy.
                        query.Table = getTableFunc.Invoke(entityType.Name);
                        break;
                    case StoringMode.CommonTable:
                        // Before being closed, the current query receives its key columns: UID
                        // always, EntityTypeId only for non-additional types.
                        this.AddPropertyToSqlStatement(query, THIS_UID, _sqlAdapter.GetUidString(entity.GetUIDOrPredefinedUID()));
                        if (!entity.EntityType.IsAdditionalEntityType())
                        {
                            this.AddPropertyToSqlStatement(query, "EntityTypeId", entity.EntityType.Id);
                        }

                        // Array link queries were appended while properties were added, so in
                        // PrimaryQueries they come before the row query of the entity that owns
                        // them.
                        result.PrimaryQueries.Add(query);

                        EntityType generalType = typeStoringModePair.Key;
                        // Each common-table query gets its own precondition and postcondition from
                        // the adapter, like the first query.
                        query = new SqlInsertQuery
                        {
                            Table = getTableFunc.Invoke(generalType.Name),
                            Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                            Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
                        };
                        this.AddPropertiesOfTypeToInsertStatement(entity, generalType, query, values,
                            result, typeStoringModePair.Value, getArrayTableFunc, addToQuery);
                        addToQuery(query);
                        break;
                    // A type without a table contributes its columns to whichever query is current
                    // at that point of the order.
                    case StoringMode.WithoutTable:
                        EntityType inlineEntityType = typeStoringModePair.Key;
                        this.AddPropertiesOfTypeToInsertStatement(entity, inlineEntityType, query, values,
                            result, typeStoringModePair.Value, getArrayTableFunc, addToQuery);
                        break;
                }
            }

            // The last open query is closed the same way a CommonTable stage closes one and is
            // always added, even when it holds only key columns.
            this.AddPropertyToSqlStatement(query, THIS_UID, _sqlAdapter.GetUidString(entity.GetUIDOrPredefinedUID()));
            if (!entity.EntityType.IsAdditionalEntityType())
            {
                this.AddPropertyToSqlStatement(query, "EntityTypeId", entity.EntityType.Id);
            }

            result.PrimaryQueries.Add(query);
        }

        /// <summary>
        /// Mirrors FillInsertStatement for updates: only changed values are set, each query is
        /// restricted by a UID condition, and a query is kept only when it has at least one SET
        /// pair, so a table with no changes produces no statement.
        /// </summary>
        private void FillUpdateStatement(IEntity entity, SaveEntityQueryResult result, string tableName = null, Func<string, SqlAliasableObject> getArrayTableFunc = null, Action<SqlInsertQuery> addToArrayQuery = null)
        {
            // Changed values only; properties absent from this dictionary are skipped unless they
            // are arrays, whose change lists are read from the entity.
            var changedValues = entity.GetChangedValues();
            var persistentOrder = entity.EntityType.GetPersistentOrder();

            var query = new SqlUpdateQuery
            {
                Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
            };

            foreach (KeyValuePair<EntityType, StoringMode> typeStoringModePair in persistentOrder)
            {
                StoringMode storingMode = typeStoringModePair.Value;
                switch (storingMode)
                {
                    case StoringMode.BaseTable:
                        EntityType entityType = typeStoringModePair.Key;
                        AddPropertiesOfTypeToUpdateStatement(entity, entityType, query, changedValues, result, typeStoringModePair.Value, getArrayTableFunc, addToArrayQuery);
                        // Updates always target model.<Type>; the array Edit path later replaces
                        // Table and the condition's left operand with the dalritor table.
                        query.Table = new SqlAliasableObject(MODEL_SCHEME_NAME, entityType.Name);
                        // Additional types are matched by a bare UID column, others by the
                        // qualified model.<Type>.UID, both compared with the UID string formatted
                        // for SQL Server.
                        query.Condition = entity.EntityType.IsAdditionalEntityType() ?
                            new SqlCondition(THIS_UID.ToSqlAliasableObject(), SqlRelationOperators.Equal, new SqlConstant(entity.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer))) :
                            new SqlCondition(new SqlAliasableObject(MODEL_SCHEME_NAME, entityType.Name, THIS_UID), SqlRelationOperators.Equal, new SqlConstant(EntityHelper.GetUIDOrPredefinedUIDString(entity, StorageType.MsSqlServer)));
                        break;
                    case StoringMode.CommonTable:
                        // The query built so far is kept only if some column changed; then a new
                        // query for the general type's table is started with its own UID
                        // condition.
                        if (query.SetPairs.Any())
                        {
                            result.PrimaryQueries.Add(query);
                        }

                        var generalType = typeStoringModePair.Key;
                        query = new SqlUpdateQuery
                        {
                            Condition = entity.EntityType.IsAdditionalEntityType() ?
                                new SqlCondition(THIS_UID.ToSqlAliasableObject(), SqlRelationOperators.Equal, new SqlConstant(EntityHelper.GetUIDOrPredefinedUIDString(entity, StorageType.MsSqlServer))) :
                                new SqlCondition(new SqlAliasableObject(MODEL_SCHEME_NAME, generalType.Name, THIS_UID), SqlRelationOperators.Equal, new SqlConstant(EntityHelper.GetUIDOrPredefinedUIDString(entity, StorageType.MsSqlServer))),
                            Table = new SqlAliasableObject(MODEL_SCHEME_NAME, generalType.Name),
                            Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                            Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
                        };
                        AddPropertiesOfTypeToUpdateStatement(entity, generalType, query, changedValues, result, typeStoringModePair.Value, getArrayTableFunc, addToArrayQuery);
                        break;
                    case StoringMode.WithoutTable:
                        EntityType inlineEntityType = typeStoringModePair.Key;
                        AddPropertiesOfTypeToUpdateStatement(entity, inlineEntityType, query, changedValues, result, typeStoringModePair.Value, getArrayTableFunc, addToArrayQuery);
                        break;
                }
            }

            // The final query is also dropped when nothing in it changed. The base-table stage of
            // a non-additional type always adds ModifiedAt and ModifiedBy, so that query is always
            // kept.
            if (query.SetPairs.Any())
            {
                result.PrimaryQueries.Add(query);
            }
        }

        #endregion

        #region AddProperties

        /// <summary>
        /// Adds the columns of one type in the persistent chain. Each property is resolved by name
        /// against the entity's actual type, so the derived type's version of the property is used.
        /// UID, audit names, dynamically calculated properties and calculated properties that are
        /// not save-calculated are skipped; embedded properties are flattened into dotted column
        /// names on the same query.
        /// </summary>
        private void AddPropertiesOfTypeToInsertStatement(IEntity entity, EntityType entityType, SqlInsertQuery mainQuery, PropertyValueDictionaryInt values, SaveEntityQueryResult result, StoringMode storingMode, Func<string, SqlAliasableObject> getArrayTableFunc, Action<SqlInsertQuery> addToArrayQuery)
        {
            foreach (IRuntimePropertyInfo typeProperty in entityType.GetProperties())
            {
                IRuntimePropertyInfo property = entity.EntityType.GetProperty(typeProperty.Name);
                if (property.Name == THIS_UID || _systemProps.Contains(property.Name) || property.IsDynamicallyCalculatedProperty()) { continue; }

                if (property.IsCalculatedProperty() && !property.IsSaveCalculatedProperty()) { continue; }

                if (property.IsEmbeddedProperty())
                {
                    EntityType embeddedType = property.PropertyType;
                    // The embedded value must be an entity: the as-cast yields null otherwise, and
                    // calling GetAllValues on null throws.
                    PropertyValueDictionaryInt embeddedValues = (entity[property.Name] as IEntity).GetAllValues();
                    // Only non-system properties of the embedded type are written, filtered both
                    // by IsSystem and by the structure provider's list of system property names.
                    IEnumerable<IRuntimePropertyInfo> embeddedProperties = embeddedType.GetProperties(true)
                        .Where(p => !p.IsSystem() && !BaseStructureProvider.SystemPropertiesNames.Contains(p.Name));

                    foreach (IRuntimePropertyInfo embeddedProperty in embeddedProperties)
                    {
                        // The prefix "Name." yields columns such as Address.City for property City
                        // of embedded property Address.
                        AddEmbeddedPropertyToInsertQuery(embeddedProperty, mainQuery, property.Name + ".", entityType, embeddedValues, result, entity, isInsert: true, getArrayTableFunc: getArrayTableFunc, addToArrayQuery: addToArrayQuery);
                    }
                    continue;
                }

                // Arrays are always handed on because their content comes from the array's change
                // list rather than from values. Save-calculated properties also pass here, but the
                // helper returns before adding a pair for them.
                if (property.IsArrayTypeProperty() || values.ContainsKey(property.Id) || property.IsSaveCalculatedProperty())
                {
                    AddPropertyToInsertOrUpdateStatemenet(entity, result, property, values, mainQuery, getArrayTableFunc, addToArrayQuery);
                }
            }

            // Audit columns and EntityTypeName are written only at a BaseTable stage and never for
            // additional types; the values come from the entity's own audit fields.
            if (storingMode == StoringMode.BaseTable)
            {
                if (!entity.EntityType.IsAdditionalEntityType())
                {
                    AddPropertyToSqlStatement(mainQuery, "EntityTypeName", entity.EntityType.Name);
                    AddPropertyToSqlStatement(mainQuery, "CreatedAt", entity.CreatedAt);
                    AddPropertyToSqlStatement(mainQuery, "CreatedBy", entity.CreatedBy);
                    AddPropertyToSqlStatement(mainQuery, "ModifiedAt", entity.ModifiedAt);
                    AddPropertyToSqlStatement(mainQuery, "ModifiedBy", entity.ModifiedBy);
                }
            }
        }

        /// <summary>
        /// Update counterpart of the insert helper with the same skip rules; embedded values come
        /// from GetChangedValues, so only changed embedded fields are set.
        /// </summary>
        private void AddPropertiesOfTypeToUpdateStatement(IEntity entity, EntityType entityType, SqlUpdateQuery mainQuery, PropertyValueDictionaryInt values, SaveEntityQueryResult result, StoringMode storingMode, Func<string, SqlAliasableObject> getArrayTableFunc, Action<SqlInsertQuery> addToArrayQuery)
        {
            foreach (IRuntimePropertyInfo typeProperty in entityType.GetProperties())
            {
                IRuntimePropertyInfo property = entity.EntityType.GetProperty(typeProperty.Name);
                if (property.Name == THIS_UID || _systemProps.Contains(property.Name) || property.IsDynamicallyCalculatedProperty()) { continue; }

                if (property.IsCalculatedProperty() && !property.IsSaveCalculatedProperty()) { continue; }

                if (property.IsEmbeddedProperty())
                {
                    EntityType embeddedType = property.PropertyType;
                    // As on insert, the embedded value must be an entity, otherwise calling
                    // GetChangedValues on the null cast result throws.
                    PropertyValueDictionaryInt embeddedValues = (entity[property.Name] as IEntity).GetChangedValues();
                    IEnumerable<IRuntimePropertyInfo> embeddedProperties = embeddedType.GetProperties(true)
                        .Where(prop => !prop.IsSystem() && !BaseStructureProvider.SystemPropertiesNames.Contains(prop.Name));

                    foreach (IRuntimePropertyInfo embeddedProperty in embeddedProperties)
                    {
                        AddEmbeddedPropertyToInsertQuery(embeddedProperty, mainQuery, property.Name + ".", entityType, embeddedValues, result, entity, isInsert: false,
                            getArrayTableFunc: getArrayTableFunc, addToArrayQuery: addToArrayQuery);
                    }
                    continue;
                }

                if (property.IsArrayTypeProperty() || values.ContainsKey(property.Id) || property.IsSaveCalculatedProperty())
                {
                    AddPropertyToInsertOrUpdateStatemenet(entity, result, property, values, mainQuery, getArrayTableFunc, addToArrayQuery);
                }
            }

            // Only ModifiedAt and ModifiedBy are set on update; CreatedAt and CreatedBy keep the
            // values written on insert.
            if (storingMode == StoringMode.BaseTable && !entity.EntityType.IsAdditionalEntityType())
            {
                mainQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("ModifiedAt"), Right = new SqlConstant(entity.ModifiedAt) });
                mainQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("ModifiedBy"), Right = new SqlConstant(entity.ModifiedBy) });
            }
        }

        /// <summary>
        /// Appends one column = constant pair to an insert query. No check for an existing pair
        /// with the same column is made, so the callers decide which columns are added once.
        /// </summary>
        private void AddPropertyToSqlStatement(SqlInsertQuery query, string aliasableObjectName, object objectValue)
        {
            query.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject(aliasableObjectName), Right = new SqlConstant(objectValue) });
        }

        /// <summary>
        /// Recursively flattens an embedded value into columns of the given query. columnPrefix
        /// holds the dotted path from the root entity, and the root entity's indexer is read with
        /// that full path, while values is the dictionary of the embedded entity being walked.
        /// isInsert picks all values or changed values for deeper embedded entities.
        /// </summary>
        private void AddEmbeddedPropertyToInsertQuery(IRuntimePropertyInfo property, SqlSetQuery query, string columnPrefix, EntityType entityType, PropertyValueDictionaryInt values, SaveEntityQueryResult result, IEntity entity, bool isInsert, Func<string, SqlAliasableObject> getArrayTableFunc, Action<SqlInsertQuery> addToArrayQuery)
        {
            if (property.IsDynamicallyCalculatedProperty()) { return; }

            if (property.IsEmbeddedProperty())
            {
                EntityType embeddedType = property.PropertyType;
                // Example: prefix "Address." and property Geo read entity["Address.Geo"] and
                // continue with prefix "Address.Geo.".
                PropertyValueDictionaryInt embeddedValues = isInsert ? (entity[columnPrefix + property.Name] as IEntity).GetAllValues() : (entity[columnPrefix + property.Name] as IEntity).GetChangedValues();
                IEnumerable<IRuntimePropertyInfo> embeddedProperties = embeddedType.GetProperties(true)
                    .Where(prop => !prop.IsSystem() && !BaseStructureProvider.SystemPropertiesNames.Contains(prop.Name));

                foreach (IRuntimePropertyInfo embeddedProperty in embeddedProperties)
                {
                    AddEmbeddedPropertyToInsertQuery(embeddedProperty, query, columnPrefix + property.Name + ".", entityType, embeddedValues, result, entity, isInsert, getArrayTableFunc: getArrayTableFunc, addToArrayQuery: addToArrayQuery);
                }
            }
            else
            {
                // The column name keeps the dotted path and gains _Persistent when the property is
                // calculated in any type: prefix "Address." and calculated property City give
                // Address.City_Persistent.
                string propName = columnPrefix + property.Name + (MetaPropertyHelper.IsPropertyCalculatedInAnyType(property, entityType, columnPrefix) ? "_" + PERSISTENT_STRING : "");
                // Save-calculated properties are not written from here, and neither are properties
                // absent from values, so an update only touches changed embedded fields.
                if (property.IsSaveCalculatedProperty()) { return; }

                if (!values.ContainsKey(property.Id)) { return; }

                // PrepareValue turns entity references into UIDs and applies any
                // IValueInDbProvider conversion before the value becomes a constant.
                object objValue = PrepareValue(property, values, columnPrefix);

                if (property.IsArrayTypeProperty())
                {
                    // For arrays the value is read from the root entity by its full dotted path
                    // rather than from values; a null array adds nothing.
                    objValue = entity[columnPrefix + property.Name] as IArrayType<IEntity>;
                    if (objValue != null)
                    {
                        if (property.GetArrayElementType().IsAdditionalEntityType())
                        {
                            AddAdditionalArrayPropertyToInsertOrUpdateQuery(property, result, entity, (IArrayType<IEntity>) objValue, getArrayTableFunc, addToArrayQuery);
                        }
                        else
                        {
                            AddGeneralArrayPropertyToInsertOrUpdateQuery(property, result, entity, (IArrayType<IEntity>) objValue);
                        }
                    }
                    return;
                }

                query.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject(propName), Right = new SqlConstant(objValue) });
            }
        }

        /// <summary>
        /// Writes many-to-many link rows for an array whose elements are ordinary entities. Each
        /// change is an (element, kind) pair: "Add" inserts a link row, "Remove" deletes it, and
        /// any other kind is ignored. The link table is
        /// dalritor.Array_&lt;Property&gt;_&lt;Declaring&gt;_&lt;Element&gt;; property Tags
        /// declared on Order with element type Tag gives dalritor.Array_Tags_Order_Tag.
        /// </summary>
        private void AddGeneralArrayPropertyToInsertOrUpdateQuery(IRuntimePropertyInfo property, SaveEntityQueryResult result, IEntity entity, IArrayType<IEntity> value)
        {
            foreach (Tuple<IEntity, string> arrayChange in value.GetArrayChanges())
            {
                string declaringEntityTypeName = property.DeclaringType.Name;
                // The element type is read from the declaring type's own property, so the table
                // name uses the declared element type whatever the entity's actual type is.
                string elementEntityTypeName = EntityTypeExtension.GetProperty(property.DeclaringType, property.Name).GetArrayElementType().Name;

                string mainTableName = $"Array_{property.Name}_{declaringEntityTypeName}_{elementEntityTypeName}";

                if (arrayChange.Item2 == "Add")
                {
                    SqlInsertQuery insertQuery = new SqlInsertQuery
                    {
                        Table = new SqlAliasableObject(DALRITOR_SCHEME_NAME, mainTableName),
                        Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                        Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
                    };
                    // The link row's <Declaring>_Id1 column holds the owner's UID and
                    // <Element>_Id2 the element's UID; the owner's creation audit values are
                    // copied to the link row.
                    insertQuery.SetPairs.Add(new SqlSetQueryPair
                    {
                        Left = new SqlAliasableObject($"{declaringEntityTypeName}_Id1"),
                        Right = new SqlConstant(entity.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer))
                    });
                    insertQuery.SetPairs.Add(new SqlSetQueryPair
                    {
                        Left = new SqlAliasableObject($"{elementEntityTypeName}_Id2"),
                        Right = new SqlConstant(arrayChange.Item1.GetUIDOrPredefinedUID().ToString())
                    });
                    insertQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("CreatedBy"), Right = new SqlConstant(entity.CreatedBy) });
                    insertQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("CreatedAt"), Right = new SqlConstant(entity.CreatedAt) });


                    result.PrimaryQueries.Add(insertQuery);
                }
                else if (arrayChange.Item2 == "Remove")
                {
                    // A removal deletes the single link row matching both the owner UID and the
                    // element UID.
                    SqlDeleteQuery deleteQuery = new SqlDeleteQuery
                    {
                        DeleteTable = new SqlAliasableObject(DALRITOR_SCHEME_NAME, mainTableName),
                        Condition = SqlCondition.Equals(new SqlAliasableObject($"{declaringEntityTypeName}_Id1"), new SqlConstant(entity.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer)))
                        .And(SqlCondition.Equals(new SqlAliasableObject($"{elementEntityTypeName}_Id2"), new SqlConstant(arrayChange.Item1.GetUIDOrPredefinedUID().ToString()))),
                    };

                    result.PrimaryQueries.Add(deleteQuery);
                }
            }
        }

        /// <summary>
        /// Writes rows for an array whose elements are additional-type entities stored in their own
        /// table. "Add" inserts the element through GetInsertStatement, "Remove" deletes its row,
        /// "Edit" updates it; each added or edited element is also recorded in ArrayEntities with
        /// the first activity seen for it.
        /// </summary>
        private void AddAdditionalArrayPropertyToInsertOrUpdateQuery(IRuntimePropertyInfo property, SaveEntityQueryResult result, IEntity entity, IArrayType<IEntity> value, Func<string, SqlAliasableObject> getArrayTableFunc, Action<SqlInsertQuery> addToArrayQuery)
        {
            foreach (Tuple<IEntity, string> arrayChange in value.GetArrayChanges())
            {
                string declaringEntityTypeName = property.DeclaringType.Name;
                string elementEntityTypeName = EntityTypeExtension.GetProperty(property.DeclaringType, property.Name).GetArrayElementType().Name;

                string mainTableName = $"Array_{property.Name}_{declaringEntityTypeName}_{elementEntityTypeName}";

                switch (arrayChange.Item2)
                {
                    case "Add":
                        // History is skipped for the element itself; when the owner is written to
                        // history, the table function and callback below send the element row
                        // there instead.
                        var insertStatement = GetInsertStatement(arrayChange.Item1, mainTableName, true);
                        foreach (SqlSetQuery insertQuery in insertStatement.PrimaryQueries.Cast<SqlSetQuery>())
                        {
                            // Without getArrayTableFunc the row goes to dalritor.<table>; in the
                            // owner's history pass the function supplies the history table.
                            var tableAlias = getArrayTableFunc == null ? new SqlAliasableObject(DALRITOR_SCHEME_NAME, mainTableName) : getArrayTableFunc(mainTableName);
                            insertQuery.Table = tableAlias;
                            if (insertQuery is SqlInsertQuery)
                            {
                                // addToArrayQuery is the owner's per-query callback, so in the
                                // history pass it adds H_DateFrom depending on the owner's type,
                                // not the element's.
                                addToArrayQuery?.Invoke((SqlInsertQuery) insertQuery);
                            }

                            // When the owner is being written to history, the element row goes to
                            // history."dalritor.<table>" instead of dalritor.<table>.
                            if (tableAlias.Actual is SqlMultipartIdentificatorSql multipartIdentificator)
                            {
                                if (multipartIdentificator != null && multipartIdentificator.Ids.First() == "history")
                                {
                                    insertQuery.Table = new SqlAliasableObject("history", "dalritor." + mainTableName);
                                }
                            }

                            // The owner UID goes into <Declaring>_Id1; both Created and Modified
                            // audit columns take the owner's ModifiedAt and ModifiedBy.
                            insertQuery.SetPairs.Add(new SqlSetQueryPair
                            {
                                Left = new SqlAliasableObject($"{declaringEntityTypeName}_Id1"),
                                Right = new SqlConstant(entity.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer))
                            });
                            insertQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("ModifiedAt"), Right = new SqlConstant(entity.ModifiedAt) });
                            insertQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("CreatedAt"), Right = new SqlConstant(entity.ModifiedAt) });
                            insertQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("ModifiedBy"), Right = new SqlConstant(entity.ModifiedBy) });
                            insertQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("CreatedBy"), Right = new SqlConstant(entity.ModifiedBy) });
                        }
                        result.PrimaryQueries.AddRange(insertStatement.PrimaryQueries);
                        // ContainsKey keeps the first recorded activity when the same element
                        // appears in several changes.
                        if (!result.ArrayEntities.ContainsKey(arrayChange.Item1))
                        {
                            result.ArrayEntities.Add(arrayChange.Item1, EntityManagerActivityType.Add);
                        }
                        break;
                    case "Remove":
                        // The element row is located by owner UID and the element's own UID
                        // column, not by an Id2 column as in general arrays.
                        SqlDeleteQuery deleteQuery = new SqlDeleteQuery
                        {
                            DeleteTable = new SqlAliasableObject(DALRITOR_SCHEME_NAME, mainTableName),
                            Condition = SqlCondition.Equals(new SqlAliasableObject($"{declaringEntityTypeName}_Id1"),
                                new SqlConstant(entity.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer))).And(
                                SqlCondition.Equals(new SqlAliasableObject(THIS_UID),
                                    new SqlConstant(arrayChange.Item1.UID.ToString())))
                        };
                        result.PrimaryQueries.Add(deleteQuery);
                        break;
                    case "Edit":
                        // Business-type elements take over the owner's modification stamp before
                        // their update statement is built; this changes the element object itself.
                        if (DalritorEntityTypeHelper.IsBusinessEntityType(arrayChange.Item1.EntityType))
                        {
                            arrayChange.Item1.ModifiedAt = entity.ModifiedAt;
                            arrayChange.Item1.ModifiedBy = entity.ModifiedBy;
                        }

                        // Only the update queries are retargeted below; any history inserts
                        // GetUpdateStatement produced for a version-controlled element type are
                        // added unchanged.
                        SaveEntityQueryResult statement = GetUpdateStatement(arrayChange.Item1, mainTableName);
                        foreach (SqlUpdateQuery updateQuery in statement.PrimaryQueries.OfType<SqlUpdateQuery>())
                        {
                            // Replaces the model.<Type> target and points the UID comparison at
                            // dalritor.<table>.UID; the cast relies on the condition being a
                            // single SqlCondition, which FillUpdateStatement builds.
                            updateQuery.Table = new SqlAliasableObject(DALRITOR_SCHEME_NAME, mainTableName);
                            (updateQuery.Condition as SqlCondition).OperandA = new SqlAliasableObject(DALRITOR_SCHEME_NAME, mainTableName, THIS_UID);
                            // GetUpdateStatement sets no timestamps for additional types, so these
                            // pairs are the only ModifiedAt and ModifiedBy in the query.
                            updateQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("ModifiedAt"), Right = new SqlConstant(entity.ModifiedAt) });
                            updateQuery.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject("ModifiedBy"), Right = new SqlConstant(entity.ModifiedBy) });
                        }
                        result.PrimaryQueries.AddRange(statement.PrimaryQueries);
                        if (!result.ArrayEntities.ContainsKey(arrayChange.Item1))
                        {
                            result.ArrayEntities.Add(arrayChange.Item1, EntityManagerActivityType.Edit);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Converts a stored value to what goes into a column: an entity held by a reference
        /// property becomes its UID, an array becomes its list of changes, and any
        /// IValueInDbProvider result, including such a UID, is replaced by its GetValueForDb value.
        /// A deleted or missing value yields null.
        /// </summary>
        public object PrepareValue(IRuntimePropertyInfo property, PropertyValueDictionaryInt valueDictionary, string columnPrefix)
        {
            object value = valueDictionary.GetNotDeletedValueOrNull(property.Id);


            if (property.PropertyType.IsReferenceType)
            {
                if (value is IEntity valueEntity)
                {
                    value = valueEntity.GetUIDOrPredefinedUID();
                }
            }
            else if (property.IsArrayTypeProperty() && value is IArrayType<IEntity>)
            {
                value = ((IArrayType<IEntity>)value).GetArrayChanges();
            }

            if (value is IValueInDbProvider valueInDbProvider)
            {
                return valueInDbProvider.GetValueForDb();
            }

            return value;
        }

        /// <summary>
        /// Adds one top-level property. Arrays bypass values and are read from the entity,
        /// dispatching on whether the element type is additional; a null array adds nothing.
        /// Scalars become a column = constant pair, named with the _Persistent suffix when the
        /// property is calculated in any class, except save-calculated properties, which add
        /// nothing.
        /// </summary>
        private void AddPropertyToInsertOrUpdateStatemenet(IEntity entity, SaveEntityQueryResult result, IRuntimePropertyInfo property, PropertyValueDictionaryInt values, SqlSetQuery query, Func<string, SqlAliasableObject> getArrayTableFunc, Action<SqlInsertQuery> addToArrayQuery)
        {
            object objValue = PrepareValue(property, values, "");
            if (property.IsArrayTypeProperty())
            {
                objValue = entity[property] as IArrayType<IEntity>;
                if (objValue == null) { return; }

                if (property.GetArrayElementType().IsAdditionalEntityType())
                {
                    AddAdditionalArrayPropertyToInsertOrUpdateQuery(property, result, entity, (IArrayType<IEntity>) objValue, getArrayTableFunc, addToArrayQuery);
                }
                else
                {
                    AddGeneralArrayPropertyToInsertOrUpdateQuery(property, result, entity, (IArrayType<IEntity>) objValue);
                }
                return;
            }

            string propName = property.Name + (PropertyHelper.IsPropertyCalculatedInAnyClass(property) ? "_" + PERSISTENT_STRING : "");
            if (property.IsSaveCalculatedProperty()) { return; }

            query.SetPairs.Add(new SqlSetQueryPair { Left = new SqlAliasableObject(propName), Right = new SqlConstant(objValue) });
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Создает запрос на обновление сохраняемых вычисляемых свойств для всех экземпляров сущностей переданных типов и их наследников.
        /// </summary>
        /// <param name="entities">Сущности, для свойств которых необходимо обновить значения</param>
        public List<SqlQueryBase> GetRefreshSaveCalculatedPropertiesStatement(IEnumerable<IEntity> entities)
        {
            //разбиваем задачу на обработку объектов разных типов
            var result = new List<SqlQueryBase>();
            // Each group's UIDs are formatted for SQL Server and refresh queries are built per
            // exact type.
            foreach (var entitiesByType in entities.GroupBy(e => e.EntityType))
            {
                result.AddRange(GetRefreshSaveCalculatedPropertiesStatement(entitiesByType.Select(e => e.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer)), entitiesByType.Key));
            }
            return result;
        }

        /// <summary>
        /// Создает запрос на обновление сохраняемых вычисляемых свойств для всех экземпляров сущностей переданного типа и его наследников.
        /// </summary>
        /// <param name="entitiesUIDs">UID'ы сущностей, для свойств которых необходимо обновить значения и которые должны быть обработаны</param>
        /// <param name="entityType">Тип сущностей, для которых происходит обновление</param>
        public List<SqlQueryBase> GetRefreshSaveCalculatedPropertiesStatement(IEnumerable<string> entitiesUIDs, EntityType entityType)
        {
            //обходим таблицы всех объектов, которые содержат сохраняемые вычисляемые свойства
            var constantArray = new SqlConstantArray
            {
                Constants = entitiesUIDs.Select(e => new SqlConstant(e)).ToList()
            };
            // The type supplies ready-made update queries for its save-calculated properties;
            // ToArray fixes the sequence, so the conditions added below land on the same objects
            // that are returned.
            var updateCalculatedPropertyQueries = entityType.GetUpdateCalculatedPropertiesQueries().ToArray();
            //в каждом из запросов, которые отвечают за обновление полей таблиц, добавляем условие, которое ограничивает часть обновляемых записей объектами с переданными UID'ами
            foreach (var updateQuery in updateCalculatedPropertyQueries)
            {
                // One shared IN list is used for every query, e.g. <alias>.UID IN ('uid1',
                // 'uid2'), and it is AND-ed onto any condition the query already has.
                var condition = new SqlCondition(new SqlAliasableObject(updateQuery.Table.Alias, THIS_UID), SqlRelationOperators.In, constantArray.SurroundWithBracket());
                if (updateQuery.Condition == null)
                {
                    updateQuery.Condition = condition;
                }
                else
                {
                    updateQuery.Condition.And(condition);
                }
            }
            return updateCalculatedPropertyQueries.Cast<SqlQueryBase>().ToList();
        }
        #endregion

        #region GetSelectStatement

        /// <summary>
        /// Builds the select for options and stores it in options.Query and
        /// options.QueryStatements[options]. The steps run in a fixed order: properties to load,
        /// paging, columns (which add joins and nested array and catalog queries), filter, UID
        /// list, additional calculated values, rights, then ordering, catalogs, top and distinct.
        /// Array and catalog parts force a temp table via Into, after which a row-numbered wrapper
        /// is built. Recursion options are routed through PrepareRecursionQuery, which calls back
        /// here.
        /// </summary>
        public void GetSelectStatement(RetrieveOptions options, bool withGrouping = false, bool isRecursionPart = false)
        {
            // Nested calls receive the root's dictionary; only the first call creates it.
            if (options.QueryStatements == null)
            {
                options.QueryStatements = new OrderedDictionary<BaseRetrieveOptions, SqlSelectQuery>();
            }
            if (options.QueryStructureElement == null)
            {
                // The root structure element is the origin of every alias handed out while
                // building this query.
                options.QueryStructureElement = new RootQueryStructureElement(options.EntityType) { Alias = options.MainTableAlias, RootTableDisplayName = options.RootTableDisplayName };
            }

            PreparePropertiesToLoadAndOrderForSelectQuery(options, isRecursionPart);
            var propertiesToLoad = options.PropertiesToLoad;

            if (options.Recursion != null)
            {
                PrepareRecursionQuery(options);
            }
            else
            {
                // A caller may supply a pre-built query to extend; otherwise selection starts from
                // view v<Type> under MainTableAlias.
                var result = options.Query ?? _sqlAdapter.SelectFields().FromAliased(options.MainTableAlias, $"v{options.EntityType.Name}");
                // Registered before columns are added so nested parts can find this query through
                // their parent options.
                options.QueryStatements[options] = result;
                result.IsWithGrouping = withGrouping;
                PreparePagesAndTopForSelectQuery(options, result);
                PrepareColumnsForSelectQuery(options, propertiesToLoad, result);
                CalculationFormatterContext whereContext = null;
                // The filter context is kept so additional calculated values are translated with
                // the same aliases and joins.
                if (options.Filter != Expression.Empty) { whereContext = PrepareFilterForSelectQuery(options, result); }
                if (options.UidList != null)
                {
                    // The UID list travels as table-valued parameter @idsList of type
                    // [model].[IdsListType], joined to the main alias on UID; empty identifiers
                    // are skipped as in the bulk delete.
                    DataTable idsTable = new DataTable();
                    idsTable.Columns.Add("uid", typeof(Guid));
                    foreach (UniqueIdentifierGuid entityUid in options.UidList)
                    {
                        if (!string.IsNullOrEmpty(entityUid.ToString()))
                        {
                            DataRow row = idsTable.NewRow();
                            row[0] = entityUid.Guid;
                            idsTable.Rows.Add(row);
                        }
                    }

                    result.Parameters.Add(new SqlStoredProcedureParameterForObjectValues("idsList", idsTable, $"[{MODEL_SCHEME_NAME}].[IdsListType]"));

                    SqlFromTable firstTable = result.From.Tables[0];
                    firstTable.JoinWith(new SqlJoin
                    {
                        Table = new SqlAliasableObject(new SqlCustomSql("@idsList"), "i"),
                        Predicate = SqlCondition.Equals(new SqlAliasableObject(options.MainTableAlias, THIS_UID), new SqlAliasableObject("i", THIS_UID)),
                        WithNoLock = false
                    });
                }
                // Runs before the rights check, so calculated columns are added even when rights
                // later block every type.
                AddAdditionalCalculatedValuesToSelectQuery(options, result, whereContext);
                // When no type passes the rights check, the query already holds 0 = 1, and
                // ordering, catalogs, top and distinct are not added.
                if (PrepareRightsForSelectQuery(options, result))
                {
                    PrepareOrderBy(options, result);
                    AddCatalogsToSelectQuery(options, result);
                    result = PrepareTopForSelectQuery(options, result);
                    result.Distinct = options.Distinct;
                }

                // Into with AutoSelectFromInto means an array or catalog part needs this query's
                // rows in a temp table, so their wrappers can read #<Into> and refer to its
                // _RowNum.
                if (result.AutoSelectFromInto && result.Into != null)
                {
                    // At the root the query is wrapped: the outer select reads it as subquery
                    // <Into>_subquery, repeats its column names, adds _RowNum, and takes over
                    // Into, AutoSelectFromInto and the parameters.
                    if (options.ParentOptions == null)
                    {
                        var parentResult = new SqlSelectQuery
                        {
                            From = new SqlFromClause
                            {
                                Tables = new SqlFromTableList
                                {
                                    new SqlFromTable
                                    {
                                        Table = result.SurroundWithBracket().ToSqlAliasableObject(result.Into + "_subquery")
                                    }
                                }
                            }
                        };
                        // Every column is cast to SqlAliasableObject, so all columns of a
                        // temp-table query are expected to be aliasable objects.
                        parentResult.Columns.AddRange(result.Columns.Select(it => ((SqlAliasableObject)it).GetIdentifier().ToSqlAliasableObject()));
                        parentResult.Columns.Add(new SqlRowNumberFunction
                        {
                            OverOrderByColumns = result.SortColumns.Any() ? result.SortColumns.Select(it => new SqlSortColumn(it.Column.GetIdentifier(), it.Direction)).ToList() : new List<SqlSortColumn> { new SqlSortColumn { Column = new SqlAliasableObject(THIS_UID) } }
                        }.ToSqlAliasableObject(ROW_NUMBER));
                        parentResult.Into = result.Into;
                        parentResult.AutoSelectFromInto = result.AutoSelectFromInto;
                        parentResult.Parameters = result.Parameters;
                        result.Into = null;
                        result.AutoSelectFromInto = false;
                        // The inner query keeps its ORDER BY; when it has neither Top nor
                        // RecordCount, WriteOffsetZero is set, the case where an ORDER BY inside a
                        // derived table has no TOP or OFFSET of its own.
                        if (result.SortColumns.Any() && result.Top <= 0 && result.RecordCount <= 0)
                        {
                            result.WriteOffsetZero = true;
                        }

                        options.Query = parentResult;
                        options.QueryStatements[options] = parentResult;
                        // Returns early because options.Query and the dictionary entry already
                        // point at the wrapper.
                        return;
                    }
                    else
                    {
                        // Nested queries with parent options get the row number column directly,
                        // ordered by their sort columns or, when unsorted, by the first table's
                        // UID.
                        result.Columns.Add(new SqlRowNumberFunction
                        {
                            OverOrderByColumns = result.SortColumns.Any() ? result.SortColumns : new List<SqlSortColumn> { new SqlSortColumn { Column = new SqlAliasableObject(result.From.Tables[0].Table.GetIdentifier(), THIS_UID) } }
                        }.ToSqlAliasableObject(ROW_NUMBER));
                    }
                }
                options.Query = result;
                options.QueryStatements[options] = result;
            }
        }

        /// <summary>
        /// Возвращает SQL-запрос для получения истории изменений для объекта заданного типа с заданным UID.
        /// </summary>
        public SqlSelectQuery GetHistorySelectStatement(EntityType entityType, IUniqueIdentifier uid)
        {
            // Model root types have no history here; null is returned for them instead of a query.
            if (entityType.IsModelRootType() || entityType.IsModelRootDictionaryType()) { return null; }

            // One history table is collected per type in the chain that owns a table, with aliases
            // t1, t2 and so on in the order GetBaseTypesAndSelf yields; two such types A and B
            // give history tables "model.A" as t1 and "model.B" as t2.
            var baseTypesEnumerable = entityType.GetBaseTypesAndSelf(true);

            var fromTables = new List<SqlFromTable>();
            var selectStatements = new List<SqlStatement>();

            int tableNumber = 0;
            foreach (EntityType baseType in baseTypesEnumerable)
            {
                if (baseType.IsModelRootType() || baseType.IsModelRootDictionaryType()) { continue; }

                if (baseType.IsEntityTypeBaseTableType() || baseType.IsTableType())
                {
                    tableNumber++;
                    var alias = "t" + tableNumber;

                    fromTables.Add(new SqlFromTable($"{MODEL_SCHEME_NAME}.{baseType.Name}", alias, "history"));

                    var availableColumns = new List<string>();
                    // A missing history table raises StorageException naming the display name of
                    // the requested type, not of the base type whose table is missing.
                    if (!_sqlAdapter.ContainsTable("history", $"{MODEL_SCHEME_NAME}.{baseType.Name}"))
                    {
                        throw new StorageException(string.Format(Resources.ChangeHistoryUnavailableForType, entityType.DisplayName));
                    }

                    var sqlTable = _sqlAdapter.GetTable("history", $"{MODEL_SCHEME_NAME}.{baseType.Name}");
                    var isBaseTable = baseType.IsEntityTypeBaseTableType();
                    var properties = baseType.GetProperties().ToList();
                    // A base-table type also stores the properties of ancestors up to the first
                    // ancestor with its own physical table, so those are collected as well.
                    if (isBaseTable)
                    {
                        foreach (EntityType parentType in baseType.GetBaseTypes(true))
                        {
                            if (parentType.HasPhysicalTable()) { break; }

                            properties.AddRange(parentType.GetProperties());
                        }
                    }

                    // A property contributes its plain column, its _Persistent column, or both,
                    // whichever exist in the history table; properties without any such column are
                    // left out.
                    foreach (IRuntimePropertyInfo property in properties)
                    {
                        if (sqlTable.GetColumnByName(property.Name) != null)
                        {
                            availableColumns.Add(property.Name);
                        }

                        if (sqlTable.GetColumnByName(property.Name + "_" + PERSISTENT_STRING) != null)
                        {
                            availableColumns.Add(property.Name + "_" + PERSISTENT_STRING);
                        }
                    }

                    var sqlColumns = new List<SqlAliasableObject>(availableColumns.Count);
                    foreach (string column in availableColumns)
                    {
                        sqlColumns.Add(new SqlAliasableObject(alias, column));
                    }

                    selectStatements.AddRange(sqlColumns);
                }
            }

            // H_DateFrom comes from t1 and ModifiedAt from the last table added; the tables are
            // joined on UID and H_DateFrom, so rows of different tables are paired by version
            // timestamp.
            selectStatements.Add(new SqlAliasableObject("t1", "H_DateFrom"));
            selectStatements.Add(new SqlAliasableObject("t" + tableNumber, "ModifiedAt"));

            // Only versions of the requested UID in t1 are returned.
            var condition = SqlCondition.Equals("t1", THIS_UID, uid);
            return _sqlAdapter.SelectAliased(selectStatements.ToArray()).FromJoinedByFieldsTables(fromTables.ToArray(), new[] { THIS_UID, "H_DateFrom" }).Where(condition);
        }

        /// <summary>
        /// Adds one select column per additional calculated value. Each expression is translated
        /// with the filter's context or a fresh one, and failures are logged and skipped, so that
        /// column is simply absent. A bare condition becomes CASE WHEN condition THEN 1 ELSE 0,
        /// because SQL Server does not accept a predicate as a select column; the alias comes from
        /// the structure element for the dictionary key.
        /// </summary>
        private void AddAdditionalCalculatedValuesToSelectQuery(BaseRetrieveOptions options, SqlSelectQuery result, CalculationFormatterContext filterContext)
        {
            if (options.AdditionalCalculatedValuesDefinition == null || options.AdditionalCalculatedValuesDefinition.Count == 0) { return; }

            var context = filterContext ?? GetFilterCalculationContext(options, result);

            foreach (var expressionKvp in options.AdditionalCalculatedValuesDefinition)
            {
                var expression = _calculationToSql.ExpressionToSql(expressionKvp.Value, context, out var success, out var _, false);
                if (expression == null || !success)
                {
                    _logger.Warn("Не удалось сконвертировать выражение в SQL: {0}", expressionKvp.Value);
                    continue;
                }

                expression = expression.Optimize();
                if (expression != null)
                {
                    if (expression is SqlConditionBase && !(expression is SqlConditionCaseFunction))
                    {
                        expression = new SqlConditionCaseFunction { Body = new Dictionary<SqlConditionBase, SqlStatement> { { (SqlConditionBase)expression, 1.ToSqlConstant() } }, Else = 0.ToSqlConstant() };
                    }
                    // Case functions are written in value form here, whereas filters switch them
                    // to condition form.
                    if (expression is SqlCaseFunction)
                    {
                        ((SqlCaseFunction)expression).FormatForCondition = false;
                    }

                    result.Columns.Add(
                        new SqlAliasableObject(expression.SurroundWithBracket(), options.QueryStructureElement.GetCurrentAlias(expressionKvp.Key)));
                }
            }
        }

        /// <summary>
        /// Для всех дочерних справочников добавляет запросы и формирует из них временную таблицу для запроса из хранимой процедуры
        /// </summary>
        private void AddCatalogsToSelectQuery(BaseRetrieveOptions options, SqlSelectQuery result)
        {
            // Adds each catalog as a separate query. The parent is forced into temp table
            // #<MainTableAlias>; the catalog query is built on its own, then wrapped as SELECT
            // t._RowNum AS __ref_UID_, catalog columns FROM #t t CROSS APPLY (catalog query)
            // c_outer ORDER BY t._RowNum, then the catalog's own sort. The wrapper replaces the
            // catalog's Query and its QueryStatements entry.
            if (options.Catalogs == null) { return; }

            foreach (var catalogKvp in options.Catalogs)
            {
                if (result.Into == null)
                {
                    result.Into = options.MainTableAlias;
                    result.AutoSelectFromInto = true;
                }

                var catalogStructureElement = new CatalogQueryStructureElement(catalogKvp.Value.EntityType, catalogKvp.Key)
                {
                    Alias = catalogKvp.Value.MainTableAlias
                };
                catalogKvp.Value.QueryStructureElement = catalogStructureElement;
                // Report parameters are passed down so catalog filters see the same values as the
                // parent.
                catalogKvp.Value.ReportParametersData = options.ReportParametersData;

                // The catalog element joins the alias tree before its query is built, so its
                // aliases and parent-context lookups resolve through the parent.
                options.QueryStructureElement.AddChildElement(catalogStructureElement);
                AddLinkedEntitiesToSelectQuery(catalogKvp.Value);
                var linkedEntitiesQuery = catalogKvp.Value.Query;
                // Removes from the catalog's FROM list any table named like the parent temp table
                // and drops the catalog's own _RowNum column; the wrapper supplies the parent row
                // number instead.
                linkedEntitiesQuery.From.Tables.RemoveWhere(it => it.Table.GetIdentifier() == result.Into);
                linkedEntitiesQuery.Columns.RemoveWhere(it => it is SqlAliasableObject && ((SqlAliasableObject)it).Alias == ROW_NUMBER);
                var queryWithJoin = new SqlSelectQuery
                {
                    From = new SqlFromClause
                    {
                        Tables = new SqlFromTableList
                        {
                            new SqlFromTable("#" + result.Into, result.Into)
                        }
                    }
                };
                queryWithJoin.Columns.Add(new SqlAliasableObject(result.Into, ROW_NUMBER).ToSqlAliasableObject(REF_NUMBER));
                foreach (SqlStatement linkedEntityColumn in linkedEntitiesQuery.Columns)
                {
                    queryWithJoin.Columns.Add(new SqlAliasableObject(catalogKvp.Value.QueryStructureElement.Alias + "_outer",
                        ((SqlAliasableObject)linkedEntityColumn).GetIdentifier()).ToSqlAliasableObject());
                }
                queryWithJoin.From.Tables[0].JoinWith(new SqlJoin
                {
                    Table = linkedEntitiesQuery.SurroundWithBracket().ToSqlAliasableObject(catalogKvp.Value.QueryStructureElement.Alias + "_outer"),
                    JoinType = SqlJoinTypes.CrossApply,
                    WithNoLock = false
                });
                queryWithJoin.SortColumns.Add(new SqlSortColumn
                {
                    Column = new SqlAliasableObject(result.Into, ROW_NUMBER)
                });
                if (linkedEntitiesQuery.SortColumns.Any())
                {
                    queryWithJoin.SortColumns.AddRange(linkedEntitiesQuery.SortColumns.Select(it => new SqlSortColumn(new SqlAliasableObject(catalogKvp.Value.QueryStructureElement.Alias + "_outer",
                        it.Column.GetIdentifier()), it.Direction)));
                }
                linkedEntitiesQuery.SortColumns.Clear();
                // If the catalog needed a temp table for its own nested parts, that Into moves to
                // the wrapper, which then numbers its own rows.
                if (!string.IsNullOrEmpty(linkedEntitiesQuery.Into))
                {
                    queryWithJoin.Into = linkedEntitiesQuery.Into;
                    linkedEntitiesQuery.Into = null;
                    queryWithJoin.AutoSelectFromInto = linkedEntitiesQuery.AutoSelectFromInto;
                    linkedEntitiesQuery.AutoSelectFromInto = false;
                    if (queryWithJoin.AutoSelectFromInto)
                    {
                        queryWithJoin.Columns.Add(new SqlRowNumberFunction
                        {
                            OverOrderByColumns = queryWithJoin.SortColumns.Any() ? queryWithJoin.SortColumns : new List<SqlSortColumn> { new SqlSortColumn { Column = new SqlAliasableObject(queryWithJoin.From.Tables[0].Table.GetIdentifier(), THIS_UID) } }
                        }.ToSqlAliasableObject(ROW_NUMBER));
                    }
                }
                catalogKvp.Value.Query = queryWithJoin;
                options.QueryStatements[catalogKvp.Value] = queryWithJoin;
            }
        }

        /// <summary>
        /// Turns a recursive retrieval into a CTE named recursiveQuery: an anchor select UNION ALL
        /// a step select joined back to the CTE, then rebuilds the caller's select with alias r
        /// reading from the CTE. Both parts are built by GetSelectStatement on clones with
        /// ordering, paging, catalogs and reference display data removed and array properties
        /// dropped.
        /// </summary>
        private void PrepareRecursionQuery(RetrieveOptions options)
        {
            var result = new SqlSelectQuery
            {
                From = new SqlFromClause { Tables = new SqlFromTableList { new SqlFromTable("recursiveQuery", "r") } },
                Distinct = options.Distinct
            };

            var initialOptions = new RetrieveOptions(options.EntityType)
            {
                MainTableAlias = "recursiveQuery",
                ReportParametersData = options.ReportParametersData
            };
            // Anchor part: alias anc, filtered by the caller's filter AND the anchor condition, or
            // by the anchor condition alone when there is no filter.
            var anchorOptions = options.Clone();
            anchorOptions.MainTableAlias = "anc";
            anchorOptions.OrderBy = null;
            anchorOptions.PageIndex = null;
            anchorOptions.Recursion = null;
            anchorOptions.LoadReferencePropertyEntityTypes = false;
            anchorOptions.LoadReferencePropertyDisplayNames = false;
            anchorOptions.Catalogs = new Dictionary<string, RetrieveOptions>();
            anchorOptions.Filter = anchorOptions.Filter == Expression.Empty
                ? options.Recursion.AnchorCondition
                : anchorOptions.Filter.And(options.Recursion.AnchorCondition);
            // Array properties are dropped from the CTE parts, and nested loads of non-embedded
            // properties are cleared so no reference joins are added to them.
            anchorOptions.PropertiesToLoad = anchorOptions.PropertiesToLoad.Where(rp => !rp.Property.IsArrayTypeProperty()).ToList();
            foreach (var rp in anchorOptions.PropertiesToLoad)
            {
                if (!rp.Property.IsEmbeddedProperty())
                {
                    rp.PropertiesToLoad.Clear();
                    rp.LoadReferencePropertyDisplayNames = false;
                    rp.LoadReferencePropertyEntityTypes = false;
                }
            }
            // isRecursionPart true stops properties used only in filters from being added as
            // columns, which would otherwise differ between the anchor and step filters.
            GetSelectStatement(anchorOptions, false, true);
            var anchorStatement = anchorOptions.Query;

            // Step part: alias step, limited to the recursion's child types when given; it keeps
            // the caller's filter.
            var recursiveOptions = options.Clone();
            recursiveOptions.MainTableAlias = "step";
            recursiveOptions.OrderBy = null;
            recursiveOptions.PageIndex = null;
            recursiveOptions.Recursion = null;
            recursiveOptions.MainTableAlias = "step";
            if (options.Recursion.ChildTypes != null)
            {
                recursiveOptions.LoadAllChildTypes = false;
                recursiveOptions.PossibleChildTypes = options.Recursion.ChildTypes;
            }
            recursiveOptions.LoadReferencePropertyEntityTypes = false;
            recursiveOptions.LoadReferencePropertyDisplayNames = false;
            recursiveOptions.Catalogs = new Dictionary<string, RetrieveOptions>();
            recursiveOptions.PropertiesToLoad = recursiveOptions.PropertiesToLoad.Where(rp => !rp.Property.IsArrayTypeProperty()).ToList();
            foreach (var rp in recursiveOptions.PropertiesToLoad)
            {
                if (!rp.Property.IsEmbeddedProperty())
                {
                    rp.PropertiesToLoad.Clear();
                    rp.LoadReferencePropertyDisplayNames = false;
                    rp.LoadReferencePropertyEntityTypes = false;
                }
            }
            GetSelectStatement(recursiveOptions, false, true);
            var recursiveStatement = recursiveOptions.Query;
            // The parent context has main alias recursiveQuery, so references to the parent row in
            // the recursion expression resolve to CTE columns while the rest resolve to step.
            var recursionContext = new CalculationFormatterContext(_sqlAdapter, _securityService, _systemSettings)
            {
                FunctionType = options.EntityType,
                MainType = options.EntityType,
                UseViews = true,
                SelectQuery = recursiveStatement,
                MainAlias = recursiveOptions.MainTableAlias,
                Aliases = recursiveOptions.QueryStructureElement,
                UidParameter = new SqlAliasableObject(recursiveOptions.MainTableAlias, THIS_UID),
                ParentContext = new CalculationFormatterContext(_sqlAdapter, _securityService, _systemSettings)
                {
                    FunctionType = options.EntityType,
                    MainType = options.EntityType,
                    UseViews = true,
                    MainAlias = initialOptions.MainTableAlias,
                    UidParameter = new SqlAliasableObject(initialOptions.MainTableAlias, THIS_UID)
                },
                ReportParametersData = options.ReportParametersData?.ToDictionary(p => p.Key, p => p.Value)
            };
            var joinCondition = _calculationToSql.ExpressionToSql(options.Recursion.RecursionExpression, recursionContext, out var _, out var _, true);
            // A result that is not a condition object is wrapped so it can serve as the join
            // predicate.
            if (!(joinCondition is SqlConditionBase))
            {
                joinCondition = new SqlCustomCondition { InnerStatement = joinCondition };
            }

            recursiveStatement.From.Tables[0].JoinWith(new SqlJoin("recursiveQuery", null) { Predicate = (SqlConditionBase) joinCondition });
            // NOLOCK is switched off on the step's table and on every join in its chain.
            recursiveStatement.From.Tables[0].WithNoLock = false;
            for (var join = recursiveStatement.From.Tables[0].Join; join != null; join = join.Join)
            {
                join.WithNoLock = false;
            }
            var union = new SqlUnionQuery
            {
                Queries =
                {
                    new Tuple<SqlUnionQuery.UnionKind, SqlSelectQuery>(SqlUnionQuery.UnionKind.All, anchorStatement),
                    new Tuple<SqlUnionQuery.UnionKind, SqlSelectQuery>(SqlUnionQuery.UnionKind.All, recursiveStatement)
                }
            };

            // The CTE column list reuses the identifiers of the step's columns.
            var unionColumns = new ExtendableList<SqlAliasableObject>(recursiveStatement.Columns.OfType<SqlAliasableObject>().Select(a => new SqlAliasableObject(a.GetIdentifier())));
            result.With.Add("recursiveQuery", new Tuple<SqlUnionQuery, ExtendableList<SqlAliasableObject>>(union, unionColumns));

            // The caller's options are reset so the final pass builds an ordinary select with
            // alias r, all child types and fresh query state.
            options.MainTableAlias = "r";
            options.Recursion = null;
            options.Query = null;
            options.QueryStructureElement = null;
            options.QueryStatements = null;
            options.LoadAllChildTypes = true;
            options.PossibleChildTypes = null;
            GetSelectStatement(options, false, false);
            options.Query.With = result.With;
            // If the final pass wrapped its query for a temp table, the CTE reference replaces the
            // first table inside the wrapped subquery; otherwise the query's own first table.
            if (options.Query.AutoSelectFromInto && options.Query.Into != null)
            {
                ((SqlSelectQuery)(options.Query.From.Tables[0].Table.Actual)).From.Tables[0].Table = result.From.Tables[0].Table;
            }
            else
            {
                options.Query.From.Tables[0].Table = result.From.Tables[0].Table;
            }
            // The outer WHERE is cleared; filter and rights conditions were already applied inside
            // the CTE parts.
            options.Query.Condition = null;
        }

        /// <summary>
        /// Обрабатывает права для данной выборки. Возвращает false, если неправильно задан объект.
        /// </summary>
        private bool PrepareRightsForSelectQuery(RetrieveOptions options, SqlSelectQuery result)
        {
            var allEntityTypes = options.EntityType.GetChildTypesAndSelf().Where(t => !t.IsAbstractType()).ToList();
            var validEntityTypes = new List<EntityType>();

            if (options.LoadAllChildTypes)
            {
                validEntityTypes = allEntityTypes;
            }
            else if (options.PossibleChildTypes != null && options.PossibleChildTypes.Any())
            {
                validEntityTypes = options.PossibleChildTypes.Where(t => !t.IsAbstractType()).ToList();
            }
            else if (!options.EntityType.IsAbstractType())
            {
                validEntityTypes.Add(options.EntityType);
            }

            // ToDictionary needs distinct candidate types; each is checked once and kept with its
            // check result.
            var entityTypesAndChecks = validEntityTypes.ToDictionary(it => it, it => CheckRightsForType(options, it)).Where(it => it.Value != SelectPermissionsCheck.SkipAllEntities).ToList();
            var allowedEntities = entityTypesAndChecks.Select(it => it.Key).ToList();

            // Example: a hierarchy with three concrete types of which one is unreadable gives
            // EntityTypeId IN (id1, id2). When as many types remain as the hierarchy has, no type
            // condition is added.
            if (allowedEntities.Count != allEntityTypes.Count)
            {
                if (allowedEntities.Count == 1)
                {
                    result.Condition.And(new SqlCondition(new SqlAliasableObject(options.MainTableAlias, "EntityTypeId"), SqlRelationOperators.Equal, new SqlConstant(allowedEntities[0].Id)));
                }
                else if (allowedEntities.Count > 1)
                {
                    result.Condition.And(new SqlCondition(new SqlAliasableObject(options.MainTableAlias, "EntityTypeId"), SqlRelationOperators.In,
                        new SqlConstantArray { Constants = entityTypesAndChecks.Select(entityType => new SqlConstant(entityType.Key.Id)).ToList() }.SurroundWithBracket()));
                }
                else
                {
                    result.Condition.And(new SqlCondition(new SqlAliasableObject(new SqlConstant(0)), SqlRelationOperators.Equal, new SqlConstant(1)));
                    return false;
                }
            }

            // Row-level checks are added only if some remaining type needs per-entity rights.
            if (entityTypesAndChecks.Any(it => it.Value == SelectPermissionsCheck.CheckEachEntityWithDefaultAllowed || it.Value == SelectPermissionsCheck.CheckEachEntityWithDefaultDenied))
            {
                var generatedCondition = GenerateCheckRightsString((_securityService.AuthenticationService.Identity)?.UID, options, entityTypesAndChecks);
                if (generatedCondition != null)
                {
                    result.Condition.And(new SqlCustomCondition { InnerStatement = generatedCondition });
                }
            }

            return true;
        }

        /// <summary>
        /// Decides how rows of one type are checked, in this order: RunAsAdministrator or an admin
        /// identity skip checks, a missing identity skips the type, then the type's read rights
        /// decide. Readable without entity-level rights: no check. Unreadable without them: skip.
        /// With entity-level rights rows are checked one by one, defaulting to allowed when the
        /// type is readable and to denied otherwise.
        /// </summary>
        private SelectPermissionsCheck CheckRightsForType(RetrieveOptions options, EntityType entityType)
        {
            if (options.RunAsAdministrator)
            {
                return SelectPermissionsCheck.DoNotCheck;
            }

            ISecurityIdentity sid = _securityService.AuthenticationService.Identity;
            if (sid == null) { return SelectPermissionsCheck.SkipAllEntities; }

            if (_securityService.AuthorizationManager.IsAdmin(sid)) { return SelectPermissionsCheck.DoNotCheck; }

            var rightsInfo = GetEntityTypeReadRights(entityType);

            if (!rightsInfo.UserCanReadEntityType && !rightsInfo.EntityTypeHasEntitiesWithTheirOwnReadRights)
            {
                return SelectPermissionsCheck.SkipAllEntities;
            }

            if (rightsInfo.UserCanReadEntityType && !rightsInfo.EntityTypeHasEntitiesWithTheirOwnReadRights)
            {
                return SelectPermissionsCheck.DoNotCheck;
            }

            if (rightsInfo.UserCanReadEntityType)
            {
                return SelectPermissionsCheck.CheckEachEntityWithDefaultAllowed;
            }

            return SelectPermissionsCheck.CheckEachEntityWithDefaultDenied;
        }

        private EntityTypeRightsInfo GetEntityTypeReadRights(EntityType entityType)
        {
            // The provider is chosen by the runtime class of the EntityType object, then asked for
            // that type's security object.
            var securityObject = SecurityObjectProvider.GetProvider(entityType.GetType()).GetSecurityObject(entityType);
            return _securityService.AuthorizationService.GetEntityTypeReadRights(securityObject);
        }

        /// <summary>
        /// Добавляет к запросу условие фильтрации. Возвращает контекст вычислений, использованный для фильтра.
        /// </summary>
        private CalculationFormatterContext PrepareFilterForSelectQuery(BaseRetrieveOptions options, SqlSelectQuery result)
        {
            // The context is returned so callers can reuse it for calculated values on the same
            // query.
            var context = GetFilterCalculationContext(options, result);
            AddFilterToCondition(context, options.Filter, result.Condition);
            return context;
        }

        /// <summary>
        /// Translates a filter and AND-s it onto condition; an untranslatable filter throws
        /// ArgumentException. Case functions are put into condition form before Optimize, and
        /// non-condition results are wrapped in SqlCustomCondition.
        /// </summary>
        private void AddFilterToCondition(CalculationFormatterContext context, Expression filter, SqlConditionBase condition)
        {
            var whereStatement = _calculationToSql.ExpressionToSql(filter, context, out var conditionSuccess, out var _, false);
            if (!conditionSuccess) { throw new ArgumentException(Resources.GetWhere_IncorrectWhere); }

            if (whereStatement is SqlCaseFunction)
            {
                ((SqlCaseFunction) whereStatement).FormatForCondition = true;
            }
            whereStatement = whereStatement.Optimize();

            if (whereStatement is SqlConditionBase statement)
            {
                condition.And(statement);
            }
            else
            {
                condition.And(new SqlCustomCondition { InnerStatement = whereStatement });
            }
        }

        /// <summary>
        /// Creates the context for this query and chains one parent context per ancestor options,
        /// so expressions in nested parts can refer to outer aliases. An ancestor's SelectQuery is
        /// taken from its QueryStatements entry and is null when none is registered. All contexts
        /// share one copy of the report parameters.
        /// </summary>
        private CalculationFormatterContext GetFilterCalculationContext(BaseRetrieveOptions options, SqlSelectQuery result)
        {
            var parameters = options.ReportParametersData?.ToDictionary(p => p.Key, p => p.Value);
            var context = new CalculationFormatterContext(_sqlAdapter, _securityService, _systemSettings)
            {
                FunctionType = options.EntityType,
                MainType = options.EntityType,
                UseViews = true,
                SelectQuery = result,
                MainAlias = options.MainTableAlias,
                Aliases = options.QueryStructureElement,
                UidParameter = new SqlAliasableObject(options.MainTableAlias, THIS_UID),
                ReportParametersData = parameters
            };
            var currentOptions = options;
            var currentContext = context;
            while (currentOptions.ParentOptions != null)
            {
                currentOptions = currentOptions.ParentOptions;
                currentContext.ParentContext = new CalculationFormatterContext(_sqlAdapter, _securityService, _systemSettings)
                {
                    FunctionType = currentOptions.EntityType,
                    MainType = currentOptions.EntityType,
                    UseViews = true,
                    SelectQuery = currentOptions.QueryStatements.Keys.Contains(currentOptions) ? currentOptions.QueryStatements[currentOptions] : null,
                    MainAlias = currentOptions.MainTableAlias,
                    Aliases = currentOptions.QueryStructureElement,
                    UidParameter = new SqlAliasableObject(currentOptions.MainTableAlias, THIS_UID),
                    ReportParametersData = parameters
                };
                currentContext = currentContext.ParentContext;
            }
            return context;
        }

        /// <summary>
        /// Если запрос запрашивает общее число строк, убирает постраничное ограничение.
        /// </summary>
        public bool ClearPagingIfNeeded(SqlSelectQuery sqlStatement)
        {
            var innerSelectQueries = sqlStatement.From.Tables.Where(t => t.Table.Actual is SqlSelectQuery && ((SqlSelectQuery) t.Table.Actual).IncludeTotalRows).Select(t => (SqlSelectQuery) t.Table.Actual).ToArray();
            if (sqlStatement.IncludeTotalRows || innerSelectQueries.Any())
            {
                sqlStatement.RecordCount = 0;
                sqlStatement.RecordOffset = 0;
                foreach (var innerSelectQuery in innerSelectQueries)
                {
                    innerSelectQuery.RecordCount = 0;
                    innerSelectQuery.RecordOffset = 0;
                    if (innerSelectQuery.SortColumns.Any())
                    {
                        innerSelectQuery.WriteOffsetZero = true;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Проставляет количество строк для запроса
        /// </summary>
        private void PreparePagesAndTopForSelectQuery(RetrieveOptions options, SqlSelectQuery result)
        {
            // Top takes precedence over paging: a positive Top leaves RecordCount and RecordOffset
            // unset here and is applied later by PrepareTopForSelectQuery.
            if (options.Top.HasValue && options.Top.Value > 0)
            {
                return;
            }

            // Paging needs either a non-negative PageIndex or both RecordOffset and RecordCount;
            // otherwise nothing is set.
            if ((!options.PageIndex.HasValue || options.PageIndex.Value < 0) && (!options.RecordOffset.HasValue || !options.RecordCount.HasValue))
            {
                return;
            }

            // PageIndex wins over explicit offsets: page 2 with PageSize 50 gives RecordOffset 100
            // and RecordCount 50.
            if (options.PageIndex.HasValue && options.PageIndex.Value >= 0)
            {
                result.RecordCount = options.PageSize;
                result.RecordOffset = options.PageIndex.Value * options.PageSize;
            }
            else
            {
                result.RecordCount = options.RecordCount.Value;
                result.RecordOffset = options.RecordOffset.Value;
            }
        }

        /// <summary>
        /// Проставляет количество строк для запроса
        /// </summary>
        private SqlSelectQuery PrepareTopForSelectQuery(RetrieveOptions options, SqlSelectQuery result)
        {
            // Top is applied only for positive values, and only after rights allowed some type.
            if (!options.Top.HasValue || options.Top.Value <= 0)
            {
                return result;
            }

            result.Top = options.Top.Value;
            return result;
        }

        /// <summary>
        /// Adds property columns, then the EntityTypeId and EntityTypeName system columns, and UID
        /// if no loaded property was UID. Grouped queries get only the property columns. Each
        /// property is added under its declaring type as seen from options' type.
        /// </summary>
        private void PrepareColumnsForSelectQuery(RetrieveOptions options, IEnumerable<RetrieveProperty> propertiesToLoad, SqlSelectQuery result)
        {
            bool uidAdded = false;
            foreach (RetrieveProperty retrieveProperty in propertiesToLoad)
            {
                // The flag is threaded through every call, so UID is detected wherever it appears
                // in the list.
                uidAdded = AddPropertyToSelectQueryInternal(options.EntityType.GetProperty(retrieveProperty.Property.Name).DeclaringType, options, result, retrieveProperty, uidAdded);
            }

            if (result.IsWithGrouping) { return; }

            result.Columns.Add(new SqlAliasableObject(options.MainTableAlias, "EntityTypeId").ToSqlAliasableObject(options.QueryStructureElement.GetCurrentAlias("EntityTypeId")));
            result.Columns.Add(new SqlAliasableObject(options.MainTableAlias, "EntityTypeName").ToSqlAliasableObject(options.QueryStructureElement.GetCurrentAlias("EntityTypeName")));
            if (!uidAdded)
            {
                result.Columns.Add(new SqlAliasableObject(options.MainTableAlias, THIS_UID).ToSqlAliasableObject(options.QueryStructureElement.GetCurrentAlias(THIS_UID)));
            }
        }

        /// <summary>
        /// Completes options.PropertiesToLoad before any SQL is built: all properties when
        /// requested, reference presentation paths, a presentation fallback when nothing was
        /// requested, embedded sub-properties, properties referenced by filters, and sort
        /// properties, which are normalized here too.
        /// </summary>
        private void PreparePropertiesToLoadAndOrderForSelectQuery(RetrieveOptions options, bool isRecursionPart = false)
        {
            if (options.LoadAllProperties)
            {
                var entityType = options.EntityType;
                // A type being edited is read through its editing copy.
                if (entityType.IsChanged)
                {
                    entityType = entityType.EditingCopy;
                }

                // When the model's NeedPS flag is set, LoadAllProperties adds nothing here; arrays
                // are included only with LoadArrayProperties.
                if (!options.EntityType.Model.NeedPS)
                {
                    options.AddProperties(entityType.GetProperties(true).Where(prop => !prop.IsDynamicallyCalculatedProperty() && (options.LoadArrayProperties || !prop.IsArrayTypeProperty())));
                }
            }
            foreach (var retrieveProperty in options.PropertiesToLoad.Where(p => !p.Property.IsArrayTypeProperty()))
            {
                PrepareInnerPropertiesToLoadAndOrderForSelectQuery(options, retrieveProperty, retrieveProperty.Property.Name);
            }

            // An empty list falls back to the type's presentation property, so at least one
            // property column is selected.
            if (!options.PropertiesToLoad.Any())
            {
                options.AddPropertyToLoad(new CombinedEntityPropertyInfo(options.EntityType.GetPresentationProperty()));
            }

            // Встраиваемые свойства добавляем к загружаемым полям
            PrepareEmbeddedPropertiesToLoad(options);

            if (!isRecursionPart) // в рекурсивных частях выборки свойства типов из фильтров не учитваются
            {
                options.AddProperties(GetPropertiesFromOwnAndCatalogsFilter(new List<EntityType> { options.EntityType }, options));
            }

            if (options.OrderBy == null) { options.OrderBy = new List<OrderByProperty>(); }
            else if (options.OrderBy.Any())
            {
                var orderedProps = options.OrderBy.ToArray();
                // если указана сортировка по ссылочному свойству без указания его представления, добавляем представление.
                for (var i = 0; i < orderedProps.Length; i++)
                {
                    var orderBy = orderedProps[i];
                    // Sorting by a reference sorts by its presentation property: with Name as the
                    // presentation of the referenced type, "Customer" becomes "Customer.Name";
                    // fictive properties stay fictive.
                    if (options.EntityType.GetProperty(orderBy.Property.Name) != null && orderBy.Property.GetFinalPropertyInfo().PropertyType.IsReferenceType)
                    {
                        var orderPropertyName = orderBy.Property.Name + "." + orderBy.Property.GetFinalPropertyInfo().PropertyType.GetPresentationProperty().Name;
                        var orderByProp = orderBy.Property.IsFictive ? CombinedEntityPropertyInfo.CreateFictiveCombinedEntityPropertyInfo(orderPropertyName) : new CombinedEntityPropertyInfo(orderBy.Property.ReflectedType, orderPropertyName);
                        orderedProps[i] = new OrderByProperty(orderByProp, orderBy.Direction);
                    }
                }
                // Duplicates are removed first; by operator precedence an entry is kept when it is
                // a known non-array property or when it is fictive.
                options.OrderBy = orderedProps.Distinct().Where(prop =>
                {
                    var propInfo = options.EntityType.GetProperty(prop.Property.Name);
                    return propInfo != null && !propInfo.IsArrayTypeProperty() || prop.Property.IsFictive;
                }).ToList(); //удаляем свойства-гигантские массивы из сортировки;

                foreach (var orderBy in options.OrderBy)
                {
                    var propInfo = options.EntityType.GetProperty(orderBy.Property.Name);
                    if (propInfo != null) // не добавляем в загружаемые свойства фиктивные первичные ключи для подчиненных сущностей
                    {
                        options.AddPropertyToLoad(orderBy.Property);
                    }
                }
            }
            options.CheckCatalogs();
        }
        /// <summary>
        /// Returns properties of the outermost type referenced by its filter and, recursively, by
        /// catalog filters. The list grows with catalog types in front, and its last element stays
        /// the outermost type, so outer columns a catalog filter refers to are loaded by the outer
        /// query. Arrays and dynamically calculated properties are excluded.
        /// </summary>
        private IEnumerable<CombinedEntityPropertyInfo> GetPropertiesFromOwnAndCatalogsFilter(List<EntityType> entityTypes, RetrieveOptions options)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            var rootType = entityTypes.Last();
            result.AddRange(options.Filter.GetUsedCombinedEntityPropertyInfos(entityTypes, rootType.Model).Where(cp => rootType.GetProperty(cp.Name) != null && !rootType.GetProperty(cp.Name).IsArrayTypeProperty() && !rootType.GetProperty(cp.Name).IsDynamicallyCalculatedProperty() && rootType == cp.ReflectedType));
            if (options.Catalogs != null)
            {
                foreach (var catalogOptions in options.Catalogs.Values)
                {
                    var list = new List<EntityType> { catalogOptions.EntityType };
                    list.AddRange(entityTypes);
                    result.AddRange(GetPropertiesFromOwnAndCatalogsFilter(list, catalogOptions));
                }
            }
            return result;
        }

        /// <summary>
        /// Recursively adds the non-system sub-properties of every embedded property, using the
        /// common type of its possible child types; a RetrieveProperty serves as options for its
        /// own children.
        /// </summary>
        private void PrepareEmbeddedPropertiesToLoad(BaseRetrieveOptions options)
        {
            foreach (RetrieveProperty embeddedProperty in options.PropertiesToLoad.Where(retrieveProperty => retrieveProperty.Property.IsEmbeddedProperty()))
            {
                var embeddedProperties = embeddedProperty.Property.GetChildTypes().GetCommonType().GetProperties(true).Where(
                    p => !p.IsSystem() &&
                    !BaseStructureProvider.SystemPropertiesNames.Contains(p.Name));
                embeddedProperty.AddProperties(embeddedProperties.Where(prop => !prop.IsDynamicallyCalculatedProperty() && (options.LoadArrayProperties || !prop.IsArrayTypeProperty())));
                PrepareEmbeddedPropertiesToLoad(embeddedProperty);
            }
        }

        /// <summary>
        /// Expands one property path: with LoadAllProperties explicitly set, every non-dynamic,
        /// non-embedded property of the target type is added as "&lt;path&gt;.&lt;name&gt;";
        /// otherwise a reference requesting display names adds "&lt;path&gt;.&lt;presentation&gt;".
        /// Nested non-array properties are expanded with the extended path. Properties of data type
        /// Object are not expanded.
        /// </summary>
        private void PrepareInnerPropertiesToLoadAndOrderForSelectQuery(RetrieveOptions options, RetrieveProperty property, string fullProperty)
        {
            if (property.Property.GetDataType().Name == "Object") { return; }

            if (property.LoadAllPropertiesSet && property.LoadAllProperties)
            {
                options.AddProperties(options.EntityType.GetProperty(fullProperty).GetDataType().GetProperties(true).Where(prop => !prop.IsDynamicallyCalculatedProperty() && !prop.IsEmbeddedProperty()).Select(ep => new CombinedEntityPropertyInfo(
                        options.EntityType, fullProperty + "." + ep.Name)));
            }
            else if (property.Property.PropertyType.IsReferenceType && property.LoadReferencePropertyDisplayNames)
            {
                options.AddPropertyToLoad(new CombinedEntityPropertyInfo(options.EntityType, fullProperty + "." + property.Property.GetDataType().GetPresentationProperty().Name));
            }
            foreach (var innerProperty in property.PropertiesToLoad.Where(p => !p.Property.IsArrayTypeProperty()))
            {
                PrepareInnerPropertiesToLoadAndOrderForSelectQuery(options, innerProperty, fullProperty + "." + innerProperty.Property.Name);
            }
        }

        /// <summary>
        /// Turns OrderBy into sort columns. A dotted path of a known property is resolved through
        /// the structure element of its prefix, so "Customer.Name" uses the alias the Customer
        /// element gives Name; single names and fictive properties are sorted by bare name.
        /// </summary>
        private void PrepareOrderBy(RetrieveOptions options, SqlSelectQuery result)
        {
            if (options.OrderBy == null || !options.OrderBy.Any()) { return; }

            foreach (OrderByProperty orderByProperty in options.OrderBy)
            {
                if (options.EntityType.GetProperty(orderByProperty.Property.Name) != null)
                {
                    var orderByPropertyList = orderByProperty.Property.GetPropertiesWithoutEmbedded().ToList();
                    var lastProperty = orderByPropertyList.Last();
                    SqlAliasableObject sqlOrderByColumn;
                    if (orderByPropertyList.MoreThanOne() && options.QueryStructureElement != null)
                    {
                        var mainElement =
                            options.QueryStructureElement.FindChildElement(string.Join(".", orderByPropertyList.Take(orderByPropertyList.Count - 1).Select(prop => prop)));
                        sqlOrderByColumn = new SqlAliasableObject(mainElement.GetCurrentAlias(lastProperty));
                    }
                    else
                    {
                        sqlOrderByColumn = new SqlAliasableObject(lastProperty);
                    }
                    result.SortColumns.Add(new SqlSortColumn { Column = sqlOrderByColumn, Direction = orderByProperty.Direction == SortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending });
                }
                else
                {
                    result.SortColumns.Add(new SqlSortColumn { Column = new SqlAliasableObject(orderByProperty.Property.Name), Direction = orderByProperty.Direction == SortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending });
                }
            }
        }

        /// <summary>
        /// Builds the row-level rights predicate: for each allowed type EntityTypeId = id, and for
        /// checked types also dbo.HasRightShort(sid, alias.UID, a, b, 1) = 1 with a, b being 1, 0
        /// for default-allowed and 0, 1 for default-denied. The parts are OR-ed, bracketed and
        /// framed by Rights comments, and types without checks pass unconditionally. A null sid
        /// yields null and no condition.
        /// </summary>
        private SqlStatement GenerateCheckRightsString(IUniqueIdentifier sid, RetrieveOptions options, List<KeyValuePair<EntityType, SelectPermissionsCheck>> allowedEntityTypes)
        {
            if (sid == null) return null;

            SqlConditionBase permissionCondition = null;
            foreach (KeyValuePair<EntityType, SelectPermissionsCheck> entityType in allowedEntityTypes)
            {
                SqlConditionBase rightsCondition = new SqlCondition
                {
                    OperandA = new SqlAliasableObject(options.MainTableAlias, "EntityTypeId"),
                    Operator = SqlRelationOperators.Equal,
                    OperandB = new SqlConstant(entityType.Key.Id)
                };

                if (entityType.Value == SelectPermissionsCheck.CheckEachEntityWithDefaultAllowed || entityType.Value == SelectPermissionsCheck.CheckEachEntityWithDefaultDenied)
                {
                    rightsCondition = rightsCondition.And(new SqlCondition
                    {
                        OperandA = new SqlFunctionCall { Name = "HasRightShort", Scheme = "dbo", SurroundWithBrackets = true }.AddParameters(new SqlConstant(sid), new SqlAliasableObject(options.MainTableAlias, THIS_UID), entityType.Value == SelectPermissionsCheck.CheckEachEntityWithDefaultAllowed ? new SqlConstant(1) : new SqlConstant(0), entityType.Value == SelectPermissionsCheck.CheckEachEntityWithDefaultAllowed ? new SqlConstant(0) : new SqlConstant(1), new SqlConstant(1)),
                        Operator = SqlRelationOperators.Equal,
                        OperandB = new SqlConstant(1)
                    });
                }

                permissionCondition = permissionCondition != null ? permissionCondition.Or(rightsCondition): rightsCondition;
            }
            // The caller invokes this only when some entry needs checking, so the list is not
            // empty and permissionCondition is set by now.
            permissionCondition.SurroundWithBrackets = true;

            return new SqlStatements
            {
                InnerStatements = new ExtendableList<SqlStatement>
                {
                    new SqlComment("Rights"),
                    permissionCondition,
                    new SqlComment("Rights")
                }
            };
        }

        /// <summary>
        /// Lists column names of a property with embedded values flattened: Address with City and
        /// Geo{Lat} gives Address.City and Address.Geo.Lat; arrays give nothing.
        /// </summary>
        public IEnumerable<string> GetAllEmbeddedSubPropertiesForEntityPropertyInfo(IRuntimePropertyInfo property)
        {
            if (property.IsArrayTypeProperty()) { return new List<string>(); }

            if (property.IsEmbeddedProperty())
            {
                return property.GetChildTypes().GetCommonType().GetProperties(true)
                    .Where(p => !p.IsSystem() && !BaseStructureProvider.SystemPropertiesNames.Contains(p.Name))
                    .SelectMany(GetAllEmbeddedSubPropertiesForEntityPropertyInfo).Select(propName => property.Name + "." + propName).ToList();
            }
            return new List<string> { property.Name };
        }

        /// <summary>
        /// Builds a select without FROM holding only the additional calculated values, after the
        /// same initialization as GetSelectStatement.
        /// </summary>
        public void GetUntypedSelectStatement(RetrieveOptions options)
        {
            if (options.QueryStatements == null)
            {
                options.QueryStatements = new OrderedDictionary<BaseRetrieveOptions, SqlSelectQuery>();
            }
            if (options.QueryStructureElement == null)
            {
                options.QueryStructureElement = new RootQueryStructureElement(options.EntityType) { Alias = options.MainTableAlias, RootTableDisplayName = options.RootTableDisplayName };
            }

            var result = options.Query ?? new SqlSelectQuery();
            // An existing FROM is removed, so the query selects expressions alone.
            result.From = null;
            options.QueryStatements[options] = result;

            AddAdditionalCalculatedValuesToSelectQuery(options, result, null);
            options.Query = result;
            options.QueryStatements[options] = result;
        }

        /// <summary>
        /// Adds an embedded property's sub-properties as columns of the same query with the prefix
        /// extended by "Name."; the embedded retrieve property acts as options, and its structure
        /// element joins the tree.
        /// </summary>
        private void AddEmbeddedPropertyToQuery(EntityType type, RetrieveProperty retrieveProperty, SqlSelectQuery result, string columnPrefix, BaseRetrieveOptions options)
        {
            IRuntimePropertyInfo property = retrieveProperty.Property;
            var propertyStructureElement = new PropertyQueryStructureElement(property);
            retrieveProperty.QueryStructureElement = propertyStructureElement;
            options.QueryStructureElement.AddChildElement(propertyStructureElement);
            columnPrefix = columnPrefix + property.Name + ".";

            foreach (RetrieveProperty embeddedProperty in retrieveProperty.PropertiesToLoad)
            {
                AddPropertyToSelectQueryInternal(type, retrieveProperty, result, embeddedProperty, false, columnPrefix);
            }
        }

        /// <summary>
        /// Adds a left join to model.v&lt;DataType&gt; for a reference whose nested properties are
        /// not requested. The join is added only if needed: to fetch EntityTypeName for a
        /// polymorphic reference outside grouping, or to fetch the presentation column. The alias
        /// counts children: main alias t with two children and property Customer gives tCustomer3.
        /// </summary>
        private void AddReferencePropertyToSqlQuery(RetrieveProperty retrieveProperty, SqlSelectQuery result, string columnPrefix, BaseRetrieveOptions options)
        {
            IRuntimePropertyInfo property = retrieveProperty.Property;
            var structureElement = new PropertyQueryStructureElement(property)
            {
                Alias = options.QueryStructureElement.Alias + property.Name + (options.QueryStructureElement.ChildElements.Count() + 1)
            };
            bool joinAdded = false;
            if (!result.IsWithGrouping && retrieveProperty.Property.GetChildTypes().Length != 1)
            {
                retrieveProperty.QueryStructureElement = structureElement;
                options.QueryStructureElement.AddChildElement(structureElement);
                result.Columns.Add(new SqlAliasableObject(structureElement.Alias, "EntityTypeName").ToSqlAliasableObject(structureElement.GetCurrentAlias("EntityTypeName")));
                joinAdded = true;
            }

            IRuntimePropertyInfo presentationProperty;
            if (retrieveProperty.LoadReferencePropertyDisplayNames && property.GetDataType().Name != "Object")
            {
                presentationProperty = property.PropertyType.GetPresentationProperty();
                if (!result.IsWithGrouping || options.PropertiesToGroupBy.Contains(presentationProperty))
                {
                    if (!joinAdded)
                    {
                        retrieveProperty.QueryStructureElement = structureElement;
                        options.QueryStructureElement.AddChildElement(structureElement);
                    }
                    result.Columns.Add(new SqlAliasableObject(structureElement.Alias, presentationProperty.Name).ToSqlAliasableObject(structureElement.GetCurrentAlias(presentationProperty.Name)));
                    joinAdded = true;
                }
            }

            if (!joinAdded) { return; }

            SqlFromTable fromTable = result.From.Tables[0];
            // Joined on the referenced view's UID = the owning column <prefix><Name> under the
            // main table alias.
            fromTable.Append(new SqlJoin
            {
                JoinType = SqlJoinTypes.Left,
                Table = new SqlAliasableObject(new[] { MODEL_SCHEME_NAME, $"v{property.GetDataType().Name}" }, structureElement.Alias),
                Predicate = new SqlCondition(new SqlAliasableObject(structureElement.Alias, THIS_UID), SqlRelationOperators.Equal, new SqlAliasableObject(options.MainTableAlias, columnPrefix + property.Name))
            });
        }

        /// <summary>
        /// Loads an array property as a separate query read after the parent's rows are in temp
        /// table #&lt;Into&gt;. Element rows come from v&lt;Element&gt;, joined to link table
        /// Array_&lt;Property&gt;_&lt;Declaring&gt;_&lt;Element&gt; on &lt;Element&gt;_Id2 and
        /// correlated to the parent by &lt;Declaring&gt;_Id1. A wrapper cross-applies that query to
        /// each parent row and returns __ref_UID_ as the parent _RowNum.
        /// </summary>
        private void AddArrayEntitiesToSelectQuery(EntityType type, RetrieveProperty retrieveProperty, string columnPrefix, BaseRetrieveOptions options, SqlSelectQuery sqlSelectQuery)
        {
            IRuntimePropertyInfo property = retrieveProperty.Property;
            string declaringEntityTypeName = type.GetProperty(retrieveProperty.Property.Name).DeclaringType.Name;
            string elementTypeName = EntityTypeExtension.GetProperty(property.DeclaringType, property.Name).GetArrayElementType().Name;
            string mainTableName = $"Array_{property.Name}_{declaringEntityTypeName}_{elementTypeName}";

            // Element alias is "<parent>_a_<Property>", e.g. t_a_Tags.
            BaseQueryStructureElement conditionElement = new ArrayPropertyQueryStructureElement(property) { Alias = options.QueryStructureElement.Alias + "_a_" + property.Name };
            options.QueryStructureElement.AddChildElement(conditionElement);
            retrieveProperty.QueryStructureElement = conditionElement;

            // The first array forces the parent query into a temp table named after the parent's
            // alias.
            if (sqlSelectQuery.Into == null)
            {
                sqlSelectQuery.Into = retrieveProperty.ParentOptions.QueryStructureElement.Alias;
                sqlSelectQuery.AutoSelectFromInto = true;
            }

            if (property.GetArrayElementType().IsAdditionalEntityType())
            {
                AddArrayAdditionalEntitiesToSelectQuery(retrieveProperty, columnPrefix, declaringEntityTypeName, sqlSelectQuery, options);
            }
            else
            {
                var childTypes = property.GetChildTypes();
                bool haveAllPropertiesToLoad = retrieveProperty.LoadAllProperties;
                var innerEntityType = property.SafeGetArrayElementType();

                var innerSelect = _sqlAdapter.SelectFields();
                innerSelect = innerSelect.FromAliased(conditionElement.Alias, $"v{innerEntityType.Name}");
                // The element query reuses the retrieve property's load settings, paging and
                // catalogs and shares the root's QueryStatements; its parent options give filters
                // access to outer aliases.
                var innerOptions = new RetrieveOptions(innerEntityType)
                {
                    MainTableAlias = conditionElement.Alias,
                    LoadAllProperties = haveAllPropertiesToLoad,
                    PossibleChildTypes = childTypes,
                    LoadReferencePropertyDisplayNames = retrieveProperty.LoadReferencePropertyDisplayNames,
                    LoadReferencePropertyEntityTypes = retrieveProperty.LoadReferencePropertyEntityTypes,
                    PropertiesToLoad = retrieveProperty.PropertiesToLoad,
                    Catalogs = retrieveProperty.Catalogs,
                    AdditionalCalculatedValuesDefinition = retrieveProperty.AdditionalCalculatedValuesDefinition,
                    Query = innerSelect,
                    QueryStructureElement = conditionElement,
                    QueryStatements = options.QueryStatements,
                    ReportParametersData = options.ReportParametersData,
                    Top = retrieveProperty.Top,
                    RecordOffset = retrieveProperty.RecordOffset,
                    RecordCount = retrieveProperty.RecordCount,
                    RunAsAdministrator = (options as RetrieveOptions)?.RunAsAdministrator ?? false,
                    PageIndex = retrieveProperty.PageIndex,
                    PageSize = retrieveProperty.PageSize
                };
                innerOptions.SetParentOptions(retrieveProperty.ParentOptions);
                // GetSelectStatement builds the element select into innerSelect and registers it
                // under innerOptions; that entry is overwritten by the wrapper below.
                GetSelectStatement(innerOptions);

                SqlFromTable fromTable = innerSelect.From.Tables[0];
                fromTable.JoinWith(new SqlJoin { Table = new SqlAliasableObject(new[] { DALRITOR_SCHEME_NAME, mainTableName }, $"{ARRAY_STRING}{conditionElement.Alias}"), Predicate = SqlCondition.Equals(new SqlAliasableObject($"{ARRAY_STRING}{conditionElement.Alias}", $"{elementTypeName}_Id2"), new SqlAliasableObject(conditionElement.Alias, THIS_UID)) });

                var wrapperStatement = new SqlSelectQuery
                {
                    From = new SqlFromClause
                    {
                        Tables = new SqlFromTableList
                        {
                            new SqlFromTable("#" + sqlSelectQuery.Into, sqlSelectQuery.Into)
                        }
                    }
                };
                wrapperStatement.Columns.Add(new SqlAliasableObject(sqlSelectQuery.Into, ROW_NUMBER).ToSqlAliasableObject(REF_NUMBER));
                foreach (SqlStatement linkedEntityColumn in innerSelect.Columns)
                {
                    wrapperStatement.Columns.Add(new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias + "_outer",
                        ((SqlAliasableObject)linkedEntityColumn).GetIdentifier()).ToSqlAliasableObject());
                }
                wrapperStatement.From.Tables[0].JoinWith(new SqlJoin
                {
                    Table = innerSelect.SurroundWithBracket().ToSqlAliasableObject(retrieveProperty.QueryStructureElement.Alias + "_outer"),
                    JoinType = SqlJoinTypes.CrossApply,
                    WithNoLock = false
                });
                // Correlation: link <Declaring>_Id1 must equal the parent row's UID, or, inside
                // nested options, the parent element's current alias column.
                innerSelect.Condition = innerSelect.Condition.And(SqlCondition.Equals(new SqlAliasableObject($"{ARRAY_STRING}{conditionElement.Alias}", $"{declaringEntityTypeName}_Id1"), new SqlAliasableObject(sqlSelectQuery.Into, options is RetrieveProperty ? options.QueryStructureElement.GetCurrentAlias() : THIS_UID)));
                // Wrapper rows are ordered by parent row first, then by the element query's own
                // sort, which is moved out of the inner select.
                wrapperStatement.SortColumns.Add(new SqlSortColumn
                {
                    Column = new SqlAliasableObject(sqlSelectQuery.Into, ROW_NUMBER)
                });
                if (innerSelect.SortColumns.Any())
                {
                    wrapperStatement.SortColumns.AddRange(innerSelect.SortColumns.Select(it => new SqlSortColumn(new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias + "_outer",
                        it.Column.GetIdentifier()), it.Direction)));
                }
                innerSelect.SortColumns.Clear();
                // An Into set by the element's own nested parts moves to the wrapper, which then
                // numbers its rows.
                if (!string.IsNullOrEmpty(innerSelect.Into))
                {
                    wrapperStatement.Into = innerSelect.Into;
                    innerSelect.Into = null;
                    wrapperStatement.AutoSelectFromInto = innerSelect.AutoSelectFromInto;
                    innerSelect.AutoSelectFromInto = false;
                    if (wrapperStatement.AutoSelectFromInto)
                    {
                        wrapperStatement.Columns.Add(new SqlRowNumberFunction
                        {
                            OverOrderByColumns = wrapperStatement.SortColumns.Any() ? wrapperStatement.SortColumns : new List<SqlSortColumn> { new SqlSortColumn { Column = new SqlAliasableObject(wrapperStatement.From.Tables[0].Table.GetIdentifier(), THIS_UID) } }
                        }.ToSqlAliasableObject(ROW_NUMBER));
                    }
                }

                innerOptions.Query = wrapperStatement;
                options.QueryStatements[innerOptions] = wrapperStatement;
            }
        }

        /// <summary>
        /// Reads additional-type elements from view
        /// v&lt;Declaring&gt;_&lt;prefix&gt;&lt;Property&gt; in the dalritor schema, e.g.
        /// vOrder_Lines for property Lines on Order, correlated by &lt;Declaring&gt;_Id1 to the
        /// parent temp table. It selects UID plus every element property, flattening embedded ones,
        /// registers them as loaded properties, and applies Top or offset paging to the inner
        /// select. The wrapper is stored in the parent's QueryStatements under the retrieve
        /// property.
        /// </summary>
        private void AddArrayAdditionalEntitiesToSelectQuery(RetrieveProperty retrieveProperty, string columnPrefix, string declaringEntityTypeName, SqlSelectQuery sqlSelectQuery, BaseRetrieveOptions options)
        {
            IRuntimePropertyInfo property = retrieveProperty.Property;
            string mainTableName = "v" + declaringEntityTypeName + "_" + columnPrefix + property.Name;
            var wrapperStatement = new SqlSelectQuery
            {
                From = new SqlFromClause
                {
                    Tables = new SqlFromTableList
                    {
                        new SqlFromTable("#" + sqlSelectQuery.Into, sqlSelectQuery.Into)
                    }
                }
            };
            wrapperStatement.Columns.Add(new SqlAliasableObject(sqlSelectQuery.Into, ROW_NUMBER).ToSqlAliasableObject(REF_NUMBER));

            var innerSelect = new SqlSelectQuery();
            innerSelect.FromAliased(retrieveProperty.QueryStructureElement.Alias, mainTableName, DALRITOR_SCHEME_NAME);
            innerSelect.Condition = SqlCondition.Equals(
                new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias, $"{declaringEntityTypeName}_Id1"),
                new SqlAliasableObject(sqlSelectQuery.Into, options is RetrieveProperty ? options.QueryStructureElement.GetCurrentAlias() : THIS_UID));
            wrapperStatement.From.Tables[0].JoinWith(new SqlJoin
            {
                Table = innerSelect.SurroundWithBracket().ToSqlAliasableObject(retrieveProperty.QueryStructureElement.Alias + "_outer"),
                JoinType = SqlJoinTypes.CrossApply,
                WithNoLock = false
            });

            innerSelect.Columns.Add(new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias, THIS_UID)
                .ToSqlAliasableObject(retrieveProperty.QueryStructureElement.GetCurrentAlias(THIS_UID)));

            // Every element property is loaded, whatever the caller requested.
            foreach (var innerProperty in property.GetArrayElementType().GetProperties(true))
            {
                var arrayProperty = retrieveProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(innerProperty), false);
                if (innerProperty.IsEmbeddedProperty())
                {
                    var embeddedStructureElement = new PropertyQueryStructureElement(innerProperty);
                    retrieveProperty.QueryStructureElement.AddChildElement(embeddedStructureElement);
                    string internalPrefix = innerProperty.Name + ".";
                    arrayProperty.QueryStructureElement = embeddedStructureElement;
                    AddEmbeddedPropertyArrayAdditionalEntitiesToSelectQuery(innerSelect, innerProperty, internalPrefix, embeddedStructureElement, arrayProperty);
                }
                else
                {
                    innerSelect.Columns.Add(new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias, innerProperty.Name)
                        .ToSqlAliasableObject(retrieveProperty.QueryStructureElement.GetCurrentAlias(innerProperty.Name)));
                }
            }
            foreach (SqlStatement linkedEntityColumn in innerSelect.Columns)
            {
                wrapperStatement.Columns.Add(new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias + "_outer",
                    ((SqlAliasableObject)linkedEntityColumn).GetIdentifier()).ToSqlAliasableObject());
            }

            // Top wins; offset paging needs both values and a positive count.
            if (retrieveProperty.Top.HasValue && retrieveProperty.Top.Value > 0)
            {
                innerSelect.Top = retrieveProperty.Top.Value;
            }
            else if (retrieveProperty.RecordCount.HasValue && retrieveProperty.RecordOffset.HasValue && retrieveProperty.RecordCount.Value > 0)
            {
                innerSelect.RecordOffset = retrieveProperty.RecordOffset.Value;
                innerSelect.RecordCount = retrieveProperty.RecordCount.Value;
            }

            retrieveProperty.ParentOptions.QueryStatements[retrieveProperty] = wrapperStatement;
        }
        /// <summary>
        /// Recursive part for embedded element properties: columns are named
        /// "&lt;prefix&gt;&lt;Name&gt;" on the array alias and aliased through the nested structure
        /// element.
        /// </summary>
        private void AddEmbeddedPropertyArrayAdditionalEntitiesToSelectQuery(SqlSelectQuery query, IRuntimePropertyInfo entityPropertyInfo, string columnPrefix, PropertyQueryStructureElement structureElement, RetrieveProperty retrieveProperty)
        {
            foreach (var innerProperty in entityPropertyInfo.PropertyType.GetProperties(true))
            {
                var arrayProperty = retrieveProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(innerProperty), false);
                if (innerProperty.IsEmbeddedProperty())
                {
                    var embeddedStructureElement = new PropertyQueryStructureElement(innerProperty);
                    structureElement.AddChildElement(embeddedStructureElement);
                    string internalPrefix = columnPrefix + innerProperty.Name + ".";
                    arrayProperty.QueryStructureElement = embeddedStructureElement;
                    AddEmbeddedPropertyArrayAdditionalEntitiesToSelectQuery(query, innerProperty, internalPrefix, embeddedStructureElement, arrayProperty);
                }
                else
                {
                    query.Columns.Add(new SqlAliasableObject(retrieveProperty.QueryStructureElement.Alias, columnPrefix + innerProperty.Name)
                        .ToSqlAliasableObject(structureElement.GetCurrentAlias(innerProperty.Name)));
                }
            }
        }
        /// <summary>
        /// Used when nested properties of a reference are requested: left-joins
        /// model.v&lt;EntityType&gt; as "&lt;parent&gt;&lt;Name&gt;" (e.g. tCustomer), adds
        /// EntityTypeName outside grouping, the presentation column unless already requested, then
        /// the nested properties, the reference's filter and its calculated values, all on the same
        /// query.
        /// </summary>
        private void AddReferenceEntityToSelectQuery(RetrieveProperty retrieveProperty, string columnPrefix, BaseRetrieveOptions options, SqlSelectQuery sqlSelectQuery)
        {
            IRuntimePropertyInfo propertyInfo = retrieveProperty.Property;
            var structureElement = new PropertyQueryStructureElement(propertyInfo) { Alias = options.QueryStructureElement.Alias + propertyInfo.Name };
            retrieveProperty.QueryStructureElement = structureElement;
            options.QueryStructureElement.AddChildElement(structureElement);
            SqlFromTable fromTable = sqlSelectQuery.From.Tables[0];
            fromTable.Append(new SqlJoin
            {
                JoinType = SqlJoinTypes.Left,
                Table = new SqlAliasableObject(new[] { MODEL_SCHEME_NAME, "v" + retrieveProperty.EntityType.Name }, structureElement.Alias),
                Predicate = new SqlCondition(new SqlAliasableObject(structureElement.Alias, THIS_UID), SqlRelationOperators.Equal, new SqlAliasableObject(options.QueryStructureElement.Alias, columnPrefix + propertyInfo.Name))
            });
            if (!sqlSelectQuery.IsWithGrouping)
            {
                sqlSelectQuery.Columns.Add(new SqlAliasableObject(structureElement.Alias, "EntityTypeName").ToSqlAliasableObject(structureElement.GetCurrentAlias("EntityTypeName")));
            }
            if (retrieveProperty.LoadReferencePropertyDisplayNames && retrieveProperty.Property.GetDataType().Name != "Object")
            {
                IRuntimePropertyInfo presentationProperty = retrieveProperty.Property.PropertyType.GetPresentationProperty();
                if (!retrieveProperty.PropertiesToLoad.Select(p => p.Property.Name).Contains(presentationProperty.Name))
                {
                    if (!sqlSelectQuery.IsWithGrouping || options.PropertiesToGroupBy.Contains(presentationProperty))
                    {
                        sqlSelectQuery.Columns.Add(new SqlAliasableObject(structureElement.Alias, presentationProperty.Name).ToSqlAliasableObject(structureElement.GetCurrentAlias(presentationProperty.Name)));
                    }
                }
            }
            foreach (RetrieveProperty embeddedProperty in retrieveProperty.PropertiesToLoad)
            {
                AddPropertyToSelectQueryInternal(retrieveProperty.EntityType, retrieveProperty, sqlSelectQuery, embeddedProperty, true);
            }

            CalculationFormatterContext filterContext = null;
            // The reference's filter is AND-ed into the shared WHERE clause, so it restricts the
            // rows of the whole query, not only the joined reference.
            if (retrieveProperty.Filter != Expression.Empty)
            {
                filterContext = PrepareFilterForSelectQuery(retrieveProperty, sqlSelectQuery);
            }

            AddAdditionalCalculatedValuesToSelectQuery(retrieveProperty, sqlSelectQuery, filterContext);
        }

        /// <summary>
        /// Builds a catalog's query from v&lt;Type&gt; under the catalog alias through the normal
        /// select path.
        /// </summary>
        private void AddLinkedEntitiesToSelectQuery(RetrieveOptions catalogOptions)
        {
            var selectManyQuery = _sqlAdapter.SelectFields().FromAliased(catalogOptions.QueryStructureElement.Alias, $"v{catalogOptions.EntityType.Name}");
            catalogOptions.Query = selectManyQuery;

            GetSelectStatement(catalogOptions);
        }

        /// <summary>
        /// Routes one property to its handler: arrays, embedded properties, or scalar columns.
        /// Returns true once UID has been seen, including when UID is the current property.
        /// Dynamically calculated properties add nothing. A scalar column is added unless grouping
        /// excludes it; for references other than Object a join is added, the reference's catalogs
        /// are attached and order-by joins are prepared.
        /// </summary>
        internal bool AddPropertyToSelectQueryInternal(EntityType entityType, BaseRetrieveOptions options, SqlSelectQuery result, RetrieveProperty retriveProperty, bool uidAdded,
            string columnPrefix = "")
        {
            IRuntimePropertyInfo property = retriveProperty.Property;
            if (property.Name == THIS_UID) { uidAdded = true; }

            if (property.IsDynamicallyCalculatedProperty()) { return uidAdded; }

            if (property.IsArrayTypeProperty())
            {
                AddArrayEntitiesToSelectQuery(entityType, retriveProperty, columnPrefix, options, result);
            }
            else if (property.IsEmbeddedProperty())
            {
                AddEmbeddedPropertyToQuery(entityType, retriveProperty, result, columnPrefix, options);
            }
            else
            {
                if (!result.IsWithGrouping || options.PropertiesToGroupBy.Contains(property))
                {
                    var columnInfo = new SqlAliasableObject(options.QueryStructureElement.Alias, columnPrefix + property.Name).ToSqlAliasableObject(
                        options.QueryStructureElement.GetCurrentAlias(property.Name));
                    result.Columns.Add(columnInfo);
                }

                if (property.PropertyType.IsReferenceType && property.GetDataType().Name != "Object")
                {
                    // Without nested properties the light join is added only if display names or
                    // entity types are wanted; with nested properties the full reference join is
                    // used.
                    if (!retriveProperty.PropertiesToLoad.Any())
                    {
                        if (retriveProperty.LoadReferencePropertyDisplayNames || retriveProperty.LoadReferencePropertyEntityTypes)
                        {
                            AddReferencePropertyToSqlQuery(retriveProperty, result, columnPrefix, options);
                        }
                    }
                    else
                    {
                        AddReferenceEntityToSelectQuery(retriveProperty, columnPrefix, options, result);
                    }
                    AddCatalogsToSelectQuery(retriveProperty, result);
                    AddOrderByJoinsForSelectQuery(options, result, retriveProperty, property, columnPrefix, "");
                }
            }

            return uidAdded;
        }

        /// <summary>
        /// Adds left joins needed to sort by paths through this reference, such as
        /// "Customer.Region.Name". If no join exists yet for the reference, one is added with a
        /// counted alias. Then for each remaining path the next segment, Region, is looked up among
        /// the loaded nested properties and the method recurses with the extended prefix.
        /// </summary>
        private void AddOrderByJoinsForSelectQuery(BaseRetrieveOptions options, SqlSelectQuery result, RetrieveProperty retriveProperty, IRuntimePropertyInfo entityPropertyInfo, string columnPrefix, string propertyPrefix)
        {
            var correspondingOrderByProperties = options.OrderBy.Where(p => p.Property.Name.StartsWith(columnPrefix + propertyPrefix + retriveProperty.Property.Name + ".")).ToList();
            // By precedence this is true for display names, or for entity types of a polymorphic
            // reference.
            bool needPresentationToAdd = retriveProperty.LoadReferencePropertyDisplayNames || retriveProperty.LoadReferencePropertyEntityTypes && !(retriveProperty.Property.GetChildTypes().Length == 1);
            var propertyType = entityPropertyInfo.GetChildTypes().GetCommonType();
            if (needPresentationToAdd)
            {
                correspondingOrderByProperties = correspondingOrderByProperties.Where(prop => prop.Property.Name != columnPrefix + propertyPrefix + retriveProperty.Property.Name + "." + propertyType.GetPresentationProperty()).ToList();
            }
            BaseQueryStructureElement structureElement = retriveProperty.QueryStructureElement;
            if (correspondingOrderByProperties.Any() && structureElement == null)
            {
                structureElement = new PropertyQueryStructureElement(entityPropertyInfo)
                {
                    Alias = options.QueryStructureElement.Alias + entityPropertyInfo.Name + (options.QueryStructureElement.ChildElements.Count() + 1)
                };
                retriveProperty.QueryStructureElement = structureElement;
                options.QueryStructureElement.AddChildElement(structureElement);
                SqlFromTable fromTable = result.From.Tables[0];
                fromTable.Append(new SqlJoin
                {
                    JoinType = SqlJoinTypes.Left,
                    Table = new SqlAliasableObject(new[] { MODEL_SCHEME_NAME, "v" + propertyType.Name }, structureElement.Alias),
                    Predicate = new SqlCondition(new SqlAliasableObject(structureElement.Alias, THIS_UID), SqlRelationOperators.Equal, new SqlAliasableObject(options.QueryStructureElement.Alias, (!string.IsNullOrEmpty(propertyPrefix) ? columnPrefix : "") + entityPropertyInfo.Name))
                });
            }

            foreach (OrderByProperty orderProp in correspondingOrderByProperties)
            {
                string newPropertyName = orderProp.Property.Name.Substring((columnPrefix + propertyPrefix + retriveProperty.Property.Name + ".").Length).Split('.')[0];
                // First throws InvalidOperationException when the segment is not among the loaded
                // nested properties.
                RetrieveProperty newRetrieveProperty = retriveProperty.PropertiesToLoad.First(ip => ip.Property.Name == newPropertyName);
                AddOrderByJoinsForSelectQuery(retriveProperty, result, newRetrieveProperty, newRetrieveProperty.Property, columnPrefix, propertyPrefix + entityPropertyInfo.Name + ".");
            }
        }

        #endregion

        /// <summary>
        /// Outcome of the per-type read check, consumed by PrepareRightsForSelectQuery and
        /// GenerateCheckRightsString.
        /// </summary>
        private enum SelectPermissionsCheck
        {
            /// <summary>
            /// The type is excluded from the query entirely.
            /// </summary>
            SkipAllEntities = 0,
            /// <summary>
            /// Rows are checked one by one, defaulting to allowed.
            /// </summary>
            CheckEachEntityWithDefaultAllowed = 1,
            /// <summary>
            /// Rows are checked one by one, defaulting to denied.
            /// </summary>
            CheckEachEntityWithDefaultDenied = 2,
            /// <summary>
            /// Rows of the type are returned without a rights condition.
            /// </summary>
            DoNotCheck = 3
        }
    }
}
