/*
 * Group summary display modes; AlignByColumns, not Default, is value 0 and so is the unset value.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum GroupSummaryDisplayMode {
        AlignByColumns,
        Default
    }
}
