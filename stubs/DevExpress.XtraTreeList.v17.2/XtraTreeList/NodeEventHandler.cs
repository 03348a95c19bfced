// Stand-in for DevExpress.XtraTreeList.NodeEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
}
