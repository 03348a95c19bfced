/*
 * Runtime trigger bound to one property, deciding whether a given property fires it.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface IOnChangeTrigger : IOnRuntimeTrigger
    {
        IRuntimePropertyInfo Property { get; set; }
        bool TriggerShouldFire(IRuntimePropertyInfo property);
    }
}
