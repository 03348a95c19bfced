// Stand-in for DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}
