/*
 * Two threshold comparisons, strict or inclusive; Greater is value 0, the unset value.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition {
    public enum ThresholdComparisonType { Greater, GreaterOrEqual }
}
