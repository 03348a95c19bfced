// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.EditorEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>An editor of a cell that was hidden.</summary>
    public class EditorEventArgs : RoutedEventArgs
    {
        public EditorEventArgs(int rowHandle, ColumnBase column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public object Value { get; }
    }
}
