/*
 * Trigger action result that also carries a property name.
 */
namespace Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult
{
    public interface IPropertyChangeActionResult : IRuntimeTriggerActionResult
    {
        string PropertyName { get; set; }
    }
}
