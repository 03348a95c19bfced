// Stand-in for DevExpress.XtraReports.UI.DetailBand (DevExpress 17.2, not served here): the band printed once for each data row.
namespace DevExpress.XtraReports.UI
{
    public class DetailBand : Band
    {
    }
}
