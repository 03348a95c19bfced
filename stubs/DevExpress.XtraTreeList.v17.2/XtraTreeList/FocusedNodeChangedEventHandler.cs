// Stand-in for DevExpress.XtraTreeList.FocusedNodeChangedEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraTreeList
{
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}
