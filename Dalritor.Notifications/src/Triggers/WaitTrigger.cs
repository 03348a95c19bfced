/*
 * Declares a scheduler-driven trigger kind identified by the type name "Wait"; it adds no
 * parameters or validation of its own, so all other behaviour comes from the base Trigger.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers;

namespace Dalritor.Notifications.Triggers
{
    public class WaitTrigger : Trigger, IOnSchedulerTrigger
    {
        public WaitTrigger(EntityType entityType, IExpressionParsing expressionParsing) : base(entityType, expressionParsing)
        {
        }

        public static string TypeName = "Wait";

        public override string GetTypeName()
        {
            return TypeName;
        }
    }
}
