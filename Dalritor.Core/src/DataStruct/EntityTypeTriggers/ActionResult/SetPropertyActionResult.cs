/*
 * Records one property change made by a trigger action: the entity, the property name and the new
 * value.
 */
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult
{
    public class SetPropertyActionResult : IPropertyChangeActionResult, IRuntimeTriggerActionResult
    {
        public string PropertyName { get; set; }

        public object Value { get; set; }

        public IEntity Entity { get; set; }
    }
}
