// Stand-in for DevExpress.XtraScheduler.SchedulerGroupType (DevExpress 17.2, not served here):
// how a scheduler groups its appointments.
namespace DevExpress.XtraScheduler
{
    public enum SchedulerGroupType
    {
        None,
        Resource
    }
}
