// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The current column that changed.</summary>
    public class CurrentColumnChangedEventArgs : RoutedEventArgs
    {
        public CurrentColumnChangedEventArgs(ColumnBase oldColumn, ColumnBase newColumn)
        {
            OldColumn = oldColumn;
            NewColumn = newColumn;
        }

        public ColumnBase OldColumn { get; }

        public ColumnBase NewColumn { get; }
    }
}
