/*
 * Turns entity manager requests into SQL query objects. It builds select statements from
 * RetrieveOptions, history selects by type and id, and insert and update statements per entity. It
 * also builds trigger queries, delete procedures by entity, id list or filter, and refresh queries
 * for calculated properties after saving.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Collections;

namespace Dalritor.Core.DataStruct
{
    public interface IQueryBuilder
    {
        /// <summary>
        /// Returns void, so the statement it builds is not handed back to the caller directly; the
        /// same holds for GetUntypedSelectStatement.
        /// </summary>
        void GetSelectStatement(RetrieveOptions options, bool withGrouping = false, bool isRecursionPart = false);

        SqlSelectQuery GetHistorySelectStatement(EntityType entityType, IUniqueIdentifier uid);

        IEnumerable<string> GetAllEmbeddedSubPropertiesForEntityPropertyInfo(IRuntimePropertyInfo property);

        /// <summary>
        /// tableName defaults to null here and for updates; only inserts take ignoreVersionControl.
        /// </summary>
        SaveEntityQueryResult GetInsertStatement(IEntity entity, string tableName = null, bool ignoreVersionControl = false);

        IEnumerable<SqlQueryBase> GetTriggerQueries(IEnumerable<IEntity> entities);

        SaveEntityQueryResult GetUpdateStatement(IEntity entity, string tableName = null);

        object PrepareValue(IRuntimePropertyInfo property, PropertyValueDictionaryInt valueDictionary, string columnPrefix);

        List<SqlQueryBase> GetRefreshSaveCalculatedPropertiesStatement(IEnumerable<IEntity> entities);

        SqlDeleteStoredProcedure GetDeleteEntityQuery(IEntity entity);
        /// <summary>
        /// The id-list overload yields a sequence of procedures, while the filter overload below
        /// returns a single one.
        /// </summary>
        IEnumerable<SqlDeleteStoredProcedure> GetDeleteEntitiesQuery(EntityType entityType, IEnumerable<IUniqueIdentifier> entityIdsList);
        SqlDeleteStoredProcedure GetDeleteEntitiesQuery(EntityType entityType, Expression filter);

        /// <summary>
        /// Same refresh as above, but keyed by string UIDs and an explicit entity type instead of
        /// entity objects.
        /// </summary>
        List<SqlQueryBase> GetRefreshSaveCalculatedPropertiesStatement(IEnumerable<string> entitiesUIDs, EntityType entityType);

        void GetUntypedSelectStatement(RetrieveOptions options);

        /// <summary>
        /// Returns a bool telling the caller whether paging was cleared from the statement.
        /// </summary>
        bool ClearPagingIfNeeded(SqlSelectQuery sqlStatement);

        
    }
}
