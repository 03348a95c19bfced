// Stand-in for DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs (DevExpress 17.2 WinForms, not served here):
// a cell to be drawn by the handler; Handled tells the view the cell is drawn.
using System;
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle, GridColumn column, object cellValue)
        {
            Graphics = graphics;
            Bounds = bounds;
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
        }

        public Graphics Graphics { get; }

        public Rectangle Bounds { get; }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public object CellValue { get; }

        public bool Handled { get; set; }
    }
}
