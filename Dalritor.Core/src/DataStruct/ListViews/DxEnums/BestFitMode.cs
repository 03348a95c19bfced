/*
 * Modes for column best-fit sizing, such as all rows or visible rows.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums
{
    public enum BestFitMode
    {
        Default,
        AllRows,
        VisibleRows,
        DistinctValues,
        Smart
    }

}
