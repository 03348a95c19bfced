// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Scheduler.v17.2): DevExpress.Xpf.Scheduler.SchedulerControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduler
{
    /// <summary>A scheduler: its storage of resources. It draws nothing of its own.</summary>
    public class SchedulerControl : Control, IInnerSchedulerControlOwner
    {
        public SchedulerControl()
        {
            Storage = new SchedulerStorage();
        }

        public SchedulerStorage Storage { get; }

        ResourceBaseCollection IInnerSchedulerControlOwner.Resources
        {
            get { return Storage.ResourceStorage.Items; }
        }
    }
}
