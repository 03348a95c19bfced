// Stand-in for DevExpress.XtraReports.UI.BindingEventHandler (DevExpress 17.2, not served here).
namespace DevExpress.XtraReports.UI
{
    public delegate void BindingEventHandler(object sender, BindingEventArgs e);
}
