// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridCellMenuInfo. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A menu opened on a cell: its row and column.</summary>
    public class GridCellMenuInfo : GridMenuInfo
    {
        public GridCellMenuInfo(DataViewBase view, RowData row, ColumnBase column) : base(GridMenuType.RowCell, view)
        {
            Row = row;
            Column = column;
        }

        public RowData Row { get; }

        public ColumnBase Column { get; }
    }
}
