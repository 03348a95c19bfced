// Stand-in for DevExpress.XtraReports.Parameters.ParameterCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.Parameters
{
    public class ParameterCollection : Collection<Parameter>
    {
    }
}
