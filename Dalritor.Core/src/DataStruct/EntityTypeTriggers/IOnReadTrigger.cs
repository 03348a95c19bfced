/*
 * Runtime trigger with Read and Edit flags.
 */
namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface IOnReadTrigger : IOnRuntimeTrigger
    {
        bool Edit { get; set; }
        bool Read { get; set; }
    }
}
