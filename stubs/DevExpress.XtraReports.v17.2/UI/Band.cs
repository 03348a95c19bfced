// Stand-in for DevExpress.XtraReports.UI.Band (DevExpress 17.2, not served here):
// a strip of a report that holds controls.
namespace DevExpress.XtraReports.UI
{
    public abstract class Band : XRControl
    {
    }
}
