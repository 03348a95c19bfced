/*
 * Result of a runtime trigger action, holding a settable Entity.
 */
namespace Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult
{
    public interface IRuntimeTriggerActionResult
    {
        IEntity Entity { get; set; }
    }
}
