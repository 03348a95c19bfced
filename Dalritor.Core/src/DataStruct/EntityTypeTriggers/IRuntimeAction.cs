/*
 * Trigger action run on a single entity with an expression evaluator and entity manager, yielding
 * action results.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface IRuntimeAction : IAction
    {
        IEnumerable<IRuntimeTriggerActionResult> RunAction(IEntity entities,
                                                           IExpressionEvaluator expressionEvaluator, IEntityManager entityManager);
    }
}
