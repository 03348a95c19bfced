// Stand-in for DevExpress.Data.UnboundColumnType (DevExpress 17.2, not served here).
namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        String
    }
}
