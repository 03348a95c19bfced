// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.ColumnHeaderClickEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A column header that was clicked; AllowSorting says whether the click sorts.</summary>
    public class ColumnHeaderClickEventArgs : RoutedEventArgs
    {
        public ColumnHeaderClickEventArgs(ColumnBase column)
        {
            Column = column;
            AllowSorting = true;
        }

        public ColumnBase Column { get; }

        public bool AllowSorting { get; set; }
    }
}
