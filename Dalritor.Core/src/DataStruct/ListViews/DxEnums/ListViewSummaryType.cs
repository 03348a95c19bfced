/*
 * Summary kinds; an unset field holds Average (value 0), not None.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum ListViewSummaryType {
        Average,
        Count,
        Max,
        Min,
        None,
        Sum
    }
}
