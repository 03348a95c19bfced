// Stand-in for DevExpress.XtraReports.UI.ReportUnit (DevExpress 17.2, not served here).
namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit
    {
        HundredthsOfAnInch,
        TenthsOfAMillimeter
    }
}
