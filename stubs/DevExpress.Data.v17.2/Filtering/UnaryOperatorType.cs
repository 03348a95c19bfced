// Stand-in for DevExpress.Data.Filtering.UnaryOperatorType (DevExpress 17.2, not served here).
namespace DevExpress.Data.Filtering
{
    public enum UnaryOperatorType
    {
        Minus,
        Plus,
        Not,
        IsNull
    }
}
