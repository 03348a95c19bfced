// Stand-in for DevExpress.XtraReports.UI.ReportHeaderBand (DevExpress 17.2, not served here): the band printed once, before the data rows.
namespace DevExpress.XtraReports.UI
{
    public class ReportHeaderBand : Band
    {
    }
}
