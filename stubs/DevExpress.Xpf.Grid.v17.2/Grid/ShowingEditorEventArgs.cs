// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.ShowingEditorEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>An editor about to be shown for a cell; Cancel keeps it closed.</summary>
    public class ShowingEditorEventArgs : RoutedEventArgs
    {
        public ShowingEditorEventArgs(int rowHandle, ColumnBase column, object value, object row)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }

        public ColumnBase Column { get; }

        public object Value { get; }

        public bool Cancel { get; set; }
    }
}
