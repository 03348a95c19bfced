// Stand-in for DevExpress.Data.CustomSummaryProcess (DevExpress 17.2, not served here).
namespace DevExpress.Data
{
    public enum CustomSummaryProcess
    {
        Start,
        Calculate
    }
}
