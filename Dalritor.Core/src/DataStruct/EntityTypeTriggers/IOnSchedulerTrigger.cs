namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    /// <summary>
    /// Trigger that fires by time, not by a change of an entity.
    /// </summary>
    public interface IOnSchedulerTrigger : ITrigger
    {
    }
}
