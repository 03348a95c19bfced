// Stand-in for DevExpress.XtraTreeList.CheckNodeEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraTreeList
{
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);
}
