// Stand-in for DevExpress.XtraScheduler.Native.IInnerSchedulerControlOwner (DevExpress 17.2, not served here):
// a scheduler control, as its resource filter sees it: the resources it shows.
namespace DevExpress.XtraScheduler.Native
{
    public interface IInnerSchedulerControlOwner
    {
        ResourceBaseCollection Resources { get; }
    }
}
