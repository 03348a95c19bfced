// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Base.DockOperationCompletedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Docking;

namespace DevExpress.Xpf.Docking.Base
{
    /// <summary>A docking operation that has ended, and the item it moved.</summary>
    public class DockOperationCompletedEventArgs : RoutedEventArgs
    {
        public DockOperationCompletedEventArgs(BaseLayoutItem item, DockOperation dockOperation)
        {
            Item = item;
            DockOperation = dockOperation;
        }

        public BaseLayoutItem Item { get; }

        public DockOperation DockOperation { get; }
    }
}
