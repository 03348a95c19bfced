// Stand-in for DevExpress.XtraReports.UI.XRControlCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class XRControlCollection : Collection<XRControl>
    {
    }
}
