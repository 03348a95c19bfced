// Stand-in for DevExpress.XtraGrid.ColumnGroupInterval (DevExpress 17.2, not served here).
namespace DevExpress.XtraGrid
{
    public enum ColumnGroupInterval
    {
        Default,
        Value,
        Date,
        DateMonth,
        DateYear,
        Alphabetical,
        DateRange,
        DisplayText
    }
}
