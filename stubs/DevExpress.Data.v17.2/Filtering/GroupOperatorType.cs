// Stand-in for DevExpress.Data.Filtering.GroupOperatorType (DevExpress 17.2, not served here).
namespace DevExpress.Data.Filtering
{
    public enum GroupOperatorType
    {
        And,
        Or
    }
}
