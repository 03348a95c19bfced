/*
 * Filter popup styles; Default is value 0, so a new field of this type starts as Default.
 */
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum FilterPopupMode {
        Default,
        List,
        CheckedList,
        Custom,
        Date,
        DateAlt,
        DateSmart,
        DateCompact
    }
}
