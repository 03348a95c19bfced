// Stand-in for DevExpress.XtraGrid.ColumnSortMode (DevExpress 17.2, not served here).
namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode
    {
        Value,
        DisplayText,
        Custom
    }
}
