// Stand-in for DevExpress.XtraTreeList.BeforeExpandEventHandler (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
}
