// Stand-in for DevExpress.XtraReports.UI.BandCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class BandCollection : Collection<Band>
    {
    }
}
