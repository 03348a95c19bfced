// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Base.LayoutItemActivatedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Docking;

namespace DevExpress.Xpf.Docking.Base
{
    /// <summary>The layout item that became active, and the one that was.</summary>
    public class LayoutItemActivatedEventArgs : RoutedEventArgs
    {
        public LayoutItemActivatedEventArgs(BaseLayoutItem item, BaseLayoutItem oldItem)
        {
            Item = item;
            OldItem = oldItem;
        }

        public BaseLayoutItem Item { get; }

        public BaseLayoutItem OldItem { get; }
    }
}
