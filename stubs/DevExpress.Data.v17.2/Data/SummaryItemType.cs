// Stand-in for DevExpress.Data.SummaryItemType (DevExpress 17.2, not served here).
namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None
    }
}
