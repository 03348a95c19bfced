// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridSortInfo. It draws nothing of its own;
// only the members that the parts call are here.

using System.ComponentModel;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A sort on a field: the field name and the direction.</summary>
    public class GridSortInfo
    {
        public GridSortInfo()
        {
        }

        public GridSortInfo(string fieldName, ListSortDirection sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        /// <summary>A sort in the direction of a column's sort order (Descending, else Ascending).</summary>
        public GridSortInfo(string fieldName, ColumnSortOrder sortOrder)
            : this(fieldName, sortOrder == ColumnSortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending)
        {
        }

        public string FieldName { get; set; }

        public ListSortDirection SortOrder { get; set; }

        /// <summary>The place of the sort among the sorts of the control (0 sorts first).</summary>
        public int SortIndex { get; set; }

        /// <summary>The direction as a column's sort order.</summary>
        internal ColumnSortOrder ColumnSortOrder
        {
            get { return SortOrder == ListSortDirection.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending; }
        }
    }
}
