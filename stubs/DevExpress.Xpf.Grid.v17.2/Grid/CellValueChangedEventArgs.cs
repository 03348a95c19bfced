// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CellValueChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The new and old value of a cell.</summary>
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, ColumnBase column, object value, object oldValue, object row)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
            OldValue = oldValue;
            Row = row;
        }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public object Value { get; }

        public object OldValue { get; }

        public object Row { get; }
    }
}
