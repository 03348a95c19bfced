// Stand-in for DevExpress.XtraGrid.Views.Grid.RowClickEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);
}
