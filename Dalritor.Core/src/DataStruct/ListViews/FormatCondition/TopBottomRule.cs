/*
 * Top, bottom and average ranking rules; AboveAverage is value 0, the unset value.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition {
    public enum TopBottomRule { AboveAverage, BelowAverage, BottomItems, BottomPercent, TopItems, TopPercent }
}
