// Stand-in for DevExpress.XtraReports.UI.XRLabel (DevExpress 17.2, not served here): a text of a report.
namespace DevExpress.XtraReports.UI
{
    public class XRLabel : XRControl
    {
    }
}
