// Stand-in for DevExpress.XtraReports.UI.CalculatedFieldCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class CalculatedFieldCollection : Collection<CalculatedField>
    {
    }
}
