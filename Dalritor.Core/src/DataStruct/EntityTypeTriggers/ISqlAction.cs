/*
 * Trigger action that adds SQL for an entity type to the result list, using the query builder and
 * the given alias.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface ISqlAction : IAction
    {
        void GenerateActionSql(EntityType entityType, List<SqlQueryBase> result, IQueryBuilder queryBuilder, string alias);
    }
}
