/*
 * Sort directions; an unset field holds Ascending (value 0), not None, so turning sorting off
 * needs an explicit None.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum SortOrder { Ascending, Descending, None }
}
