// Stand-in for DevExpress.XtraReports.UI.ReportFooterBand (DevExpress 17.2, not served here): the band printed once, after the data rows.
namespace DevExpress.XtraReports.UI
{
    public class ReportFooterBand : Band
    {
    }
}
