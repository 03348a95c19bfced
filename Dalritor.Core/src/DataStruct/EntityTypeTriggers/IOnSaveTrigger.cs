/*
 * Save trigger with Insert and Update flags that adds SQL queries for the given entities to the
 * result list; update is false and uidsCondition null unless passed.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface IOnSaveTrigger : ITrigger
    {
        bool Insert { get; set; }
        bool Update { get; set; }
        void GenerateTriggerQuery(EntityType entityType, List<IEntity> entitiesForTrigger, List<SqlQueryBase> result, IQueryBuilder queryBuilder, ISqlAdapter sqlAdapter, SqlStatement uidsCondition = null, bool update = false);
        
    }
}
