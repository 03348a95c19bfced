// Stand-in for DevExpress.Data.CustomSummaryEventHandler (DevExpress 17.2, not served here).
namespace DevExpress.Data
{
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
