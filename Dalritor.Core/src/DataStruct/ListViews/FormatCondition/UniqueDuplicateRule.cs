/*
 * Picks duplicate or unique values; Duplicate is value 0, the unset value.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition {
    public enum UniqueDuplicateRule { Duplicate, Unique }
}
