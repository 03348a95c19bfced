// Stand-in for DevExpress.XtraScheduler.Localization.SchedulerStringId (DevExpress 17.2, not served here).
namespace DevExpress.XtraScheduler.Localization
{
    public enum SchedulerStringId
    {
        Resources_NoResources
    }
}
