// Stand-in for DevExpress.Data.ColumnSortOrder (DevExpress 17.2, not served here).
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}
