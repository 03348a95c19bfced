// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.ItemClickEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Bars
{
    /// <summary>Tells which item was clicked, and through which link.</summary>
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public BarItemLink Link { get; }
    }
}
