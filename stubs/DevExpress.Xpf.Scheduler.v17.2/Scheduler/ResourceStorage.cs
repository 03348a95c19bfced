// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Scheduler.v17.2): DevExpress.Xpf.Scheduler.ResourceStorage. It draws nothing of its own;
// only the members that the parts call are here.

using System.Linq;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    /// <summary>The resources of a scheduler storage.</summary>
    public class ResourceStorage
    {
        public ResourceStorage()
        {
            Items = new ResourceBaseCollection();
        }

        public ResourceBaseCollection Items { get; }

        /// <summary>The resource with the id, or null.</summary>
        public Resource GetResourceById(object id)
        {
            return Items.FirstOrDefault(resource => Equals(resource.Id, id));
        }
    }
}
