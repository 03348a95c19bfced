// Stand-in for DevExpress.XtraScheduler.UI.IResourceFilterControl (DevExpress 17.2, not served here):
// an editor that lets the user pick which resources a scheduler shows.
namespace DevExpress.XtraScheduler.UI
{
    public interface IResourceFilterControl
    {
        void ResetResourcesItems(ResourceBaseCollection resources);

        void ResourceVisibleChanged(ResourceBaseCollection resources);
    }
}
