/*
 * Delete trigger that adds SQL queries for the given entities to the result list, using the query
 * builder and SQL adapter, with an optional UID condition.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface IOnDeleteTrigger : ITrigger
    {
        void GenerateTriggerQuery(EntityType entityType, List<IEntity> entitiesForTrigger, List<SqlQueryBase> result, IQueryBuilder queryBuilder, ISqlAdapter sqlAdapter, SqlStatement uidsCondition = null);
    }
}
