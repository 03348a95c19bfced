// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TableViewHitInfo. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>What is at a point of a view: the row and the column.</summary>
    public class TableViewHitInfo
    {
        public TableViewHitInfo(int rowHandle, ColumnBase column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public bool InRow
        {
            get { return RowHandle != DataControlBase.InvalidRowHandle; }
        }

        /// <summary>True when the point is on a cell: a row and a column.</summary>
        public bool InRowCell
        {
            get { return InRow && Column != null; }
        }
    }
}
