// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.RowData. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The row a cell menu was opened on.</summary>
    public class RowData
    {
        public RowData(int rowHandle, object row)
        {
            RowHandle = new RowHandle(rowHandle);
            Row = row;
        }

        public RowHandle RowHandle { get; }

        public object Row { get; }
    }
}
