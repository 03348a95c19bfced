/*
 * Grouping interval choices for a list view column; Default is value 0, so an unset field holds
 * Default.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum ColumnGroupInterval {
        Default,
        Value,
        Date,
        DateMonth,
        DateYear,
        DateRange,
        Alphabetical, // and all other types
        DisplayText
    }
}
