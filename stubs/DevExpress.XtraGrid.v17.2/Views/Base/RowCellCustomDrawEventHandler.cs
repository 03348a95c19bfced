// Stand-in for DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}
