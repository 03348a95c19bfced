/*
 * Two enums for pivot-table import: the role of a column (empty, filter, horizontal or vertical
 * caption, data) and the aggregate it applies (none, count, sum, average), each member tied to a
 * localized description key.
 */
using Dalritor.Core.Common.Attributes;

namespace Dalritor.Core.DataStruct.ExtendedPropertyInfos
{
    public enum PivotTableColumnType
    {
        [LocalizedDescription("Import_PivotTableColumnType_Empty", true)]
        Empty,

        [LocalizedDescription("Import_PivotTableColumnType_Filter", true)]
        Filter,

        [LocalizedDescription("Import_PivotTableColumnType_HorizontalCaption", true)]
        HorizontalCaption,

        [LocalizedDescription("Import_PivotTableColumnType_VerticalCaption", true)]
        VerticalCaption,

        [LocalizedDescription("Import_PivotTableColumnType_Data", true)]
        Data
    }

    public enum PivotTableFunctionType
    {
        /// <summary>
        /// None reuses the Empty column type's description key, so both show the same text.
        /// </summary>
        [LocalizedDescription("Import_PivotTableColumnType_Empty", true)]
        None,

        [LocalizedDescription("Import_PivotTableFunctionType_Count", true)]
        Count,

        [LocalizedDescription("Import_PivotTableFunctionType_Sum", true)]
        Sum,

        [LocalizedDescription("Import_PivotTableFunctionType_Average", true)]
        Average
    }
}
