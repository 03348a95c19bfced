// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A tree list: a data control shown through a <see cref="TreeListView"/>, with its columns and summaries.</summary>
    [ContentProperty("Columns")]
    public class TreeListControl : DataControlBase
    {
        public TreeListControl()
        {
            Columns = new TreeListColumnCollection();
            TotalSummary = new GridSummaryItemCollection();
            SortInfo = new SortInfoCollection();
            Columns.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (TreeListColumn column in e.NewItems)
                    {
                        column.OwnerControl = this;
                        AddLogicalChild(column);
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (TreeListColumn column in e.OldItems)
                    {
                        column.OwnerControl = null;
                        RemoveLogicalChild(column);
                    }
                }

                InvalidateData();
            };
            SortInfo.CollectionChanged += (sender, e) => InvalidateData();
        }

        public TreeListColumnCollection Columns { get; }

        /// <summary>The tree view of the control.</summary>
        public new TreeListView View
        {
            get { return base.View as TreeListView; }
            set { base.View = value; }
        }

        public GridSummaryItemCollection TotalSummary { get; }

        public SortInfoCollection SortInfo { get; }

        protected internal override IEnumerable<ColumnBase> DataColumns
        {
            get { return Columns; }
        }

        /// <summary>Selects the row of the node.</summary>
        public void SelectItem(TreeListNode node)
        {
            if (node?.Content != null && !SelectedItems.Contains(node.Content))
            {
                SelectedItems.Add(node.Content);
            }
        }

        public override IList<GridSortInfo> ActualSortInfo
        {
            get
            {
                var fromColumns = Columns.Where(c => c.SortIndex > -1 && c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex)
                    .Select(c => new GridSortInfo(c.FieldName, c.SortOrder));
                return fromColumns.Concat(SortInfo.Where(s => Columns.All(c => c.FieldName != s.FieldName || c.SortIndex < 0))).ToList();
            }
        }
    }
}
