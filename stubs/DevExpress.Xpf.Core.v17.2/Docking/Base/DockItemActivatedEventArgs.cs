// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Docking;

namespace DevExpress.Xpf.Docking.Base
{
    /// <summary>The item that became active, and the one that was.</summary>
    public class DockItemActivatedEventArgs : RoutedEventArgs
    {
        public DockItemActivatedEventArgs(BaseLayoutItem item, BaseLayoutItem oldItem)
        {
            Item = item;
            OldItem = oldItem;
        }

        public BaseLayoutItem Item { get; }

        public BaseLayoutItem OldItem { get; }
    }
}
