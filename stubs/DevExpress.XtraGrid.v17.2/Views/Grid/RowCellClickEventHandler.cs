// Stand-in for DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
}
