// Stand-in for DevExpress.Data.Filtering.CriteriaOperatorType (DevExpress 17.2, not served here):
// how a search panel joins the conditions it builds.
namespace DevExpress.Data.Filtering
{
    public enum CriteriaOperatorType
    {
        And,
        Or
    }
}
