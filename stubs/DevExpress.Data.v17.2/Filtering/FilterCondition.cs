// Stand-in for DevExpress.Data.Filtering.FilterCondition (DevExpress 17.2, not served here): how a
// search panel matches the typed text against a value.
namespace DevExpress.Data.Filtering
{
    public enum FilterCondition
    {
        Default,
        Contains,
        StartsWith,
        Like,
        Equals
    }
}
