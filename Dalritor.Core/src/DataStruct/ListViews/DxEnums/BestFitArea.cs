/*
 * Flags for grid areas that column best-fit considers; All is 31, every listed bit.
 */
using System;

namespace Dalritor.Core.DataStruct.ListViews.DxEnums
{
    [Flags]
    public enum BestFitArea
    {
        None = 0,
        Header = 1,
        Rows = 2,
        TotalSummary = 4,
        GroupSummary = 8,
        GroupFooter = 16,
        All = 31,
    }

}
