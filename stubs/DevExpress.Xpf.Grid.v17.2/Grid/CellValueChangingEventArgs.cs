// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CellValueChangingEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A cell value about to change.</summary>
    public class CellValueChangingEventArgs : CellValueChangedEventArgs
    {
        public CellValueChangingEventArgs(int rowHandle, ColumnBase column, object value, object oldValue, object row)
            : base(rowHandle, column, value, oldValue, row)
        {
        }
    }
}
