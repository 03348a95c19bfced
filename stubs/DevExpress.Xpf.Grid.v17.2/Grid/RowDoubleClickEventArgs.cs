// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.RowDoubleClickEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The row of a view that was double-clicked.</summary>
    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(DataViewBase view, int rowHandle, ColumnBase column)
        {
            Source = view;
            HitInfo = new TableViewHitInfo(rowHandle, column);
        }

        public TableViewHitInfo HitInfo { get; }
    }
}
