// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Scheduler.v17.2): DevExpress.Xpf.Scheduler.SchedulerStorage. It draws nothing of its own;
// only the members that the parts call are here.

using System.Linq;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    /// <summary>What a scheduler holds: its resources.</summary>
    public class SchedulerStorage
    {
        public SchedulerStorage()
        {
            ResourceStorage = new ResourceStorage();
        }

        public ResourceStorage ResourceStorage { get; }
    }
}
