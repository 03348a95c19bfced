// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.RowDoubleClickEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The row of a view that was double-clicked, and the mouse button.</summary>
    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(DataViewBase view, int rowHandle, ColumnBase column, System.Windows.Input.MouseButton changedButton)
        {
            Source = view;
            HitInfo = new TableViewHitInfo(rowHandle, column);
            ChangedButton = changedButton;
        }

        public TableViewHitInfo HitInfo { get; }

        public System.Windows.Input.MouseButton ChangedButton { get; }
    }
}
