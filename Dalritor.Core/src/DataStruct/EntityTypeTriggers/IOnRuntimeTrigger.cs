/*
 * Trigger whose actions run over the given entities with an expression evaluator and entity
 * manager, yielding their action results.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface IOnRuntimeTrigger : ITrigger
    {
        IEnumerable<IRuntimeTriggerActionResult> RunTriggerActions(EntityType entityType, List<IEntity> entitiesForTrigger, IExpressionEvaluator expressionEvaluator, IEntityManager entitiyManager);
    }
}
