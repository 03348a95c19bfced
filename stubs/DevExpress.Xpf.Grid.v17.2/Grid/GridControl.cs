// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Xpf.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A grid: its columns, bands, summaries and sort. A column's SortIndex/SortOrder and
    /// GroupIndex, or SortBy/GroupBy, set the sort; SortInfo lists it. It draws nothing of its own.
    /// </summary>
    [ContentProperty("Columns")]
    public class GridControl : DataControlBase, IDataProviderOwner
    {
        private readonly IDataControlOriginationElement _originationElement;
        private int _sortInfoSync;

        /// <summary>The data provider of the grid, made by <see cref="CreateDataProvider"/>.</summary>
        protected DataProviderBase fDataProvider;

        public GridControl()
        {
            Columns = new GridColumnCollection();
            Bands = new GridControlBandCollection();
            TotalSummary = new GridSummaryItemCollection();
            GroupSummary = new GridSummaryItemCollection();
            SortInfo = new SortInfoCollection();
            Columns.CollectionChanged += OnColumnsChanged;
            Bands.CollectionChanged += OnBandsChanged;
            SortInfo.CollectionChanged += OnSortInfoChanged;
            Adopt(TotalSummary);
            Adopt(GroupSummary);
        }

        public GridControl(IDataControlOriginationElement originationElement) : this()
        {
            _originationElement = originationElement;
        }

        public GridColumnCollection Columns { get; }

        public GridControlBandCollection Bands { get; }

        public GridSummaryItemCollection TotalSummary { get; }

        public GridSummaryItemCollection GroupSummary { get; }

        /// <summary>The sorted fields, in priority order.</summary>
        public SortInfoCollection SortInfo { get; }

        public static readonly DependencyProperty DetailDescriptorProperty =
            DependencyProperty.Register(nameof(DetailDescriptor), typeof(DetailDescriptorBase), typeof(GridControl));

        public DetailDescriptorBase DetailDescriptor
        {
            get { return (DetailDescriptorBase)GetValue(DetailDescriptorProperty); }
            set { SetValue(DetailDescriptorProperty, value); }
        }

        /// <summary>The data provider of the grid.</summary>
        protected internal DataProviderBase DataProviderBase
        {
            get { return fDataProvider ?? (fDataProvider = CreateDataProvider()); }
        }

        protected internal override IEnumerable<ColumnBase> DataColumns
        {
            get { return AllColumns(); }
        }

        public override IList<GridSortInfo> ActualSortInfo
        {
            get
            {
                var grouped = Columns.Concat(Bands.SelectMany(AllBandColumns)).Where(c => c.GroupIndex > -1).OrderBy(c => c.GroupIndex)
                    .Select(c => new GridSortInfo(c.FieldName, c.SortOrder == ColumnSortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending));
                return grouped.Concat(SortInfo.Where(s => !grouped.Any(g => g.FieldName == s.FieldName))).ToList();
            }
        }

        /// <summary>Sorts by the column (in addition to the sorts there are).</summary>
        public void SortBy(GridColumn column, ColumnSortOrder sortOrder = ColumnSortOrder.Ascending)
        {
            column.SortIndex = AllColumns().Count(c => c.SortIndex > -1 && c != column);
            column.SortOrder = sortOrder;
        }

        public void SortBy(string fieldName, ColumnSortOrder sortOrder = ColumnSortOrder.Ascending)
        {
            var column = AllColumns().FirstOrDefault(c => c.FieldName == fieldName);

            if (column != null)
            {
                SortBy(column, sortOrder);
            }
        }

        public void ClearSorting()
        {
            foreach (var column in AllColumns())
            {
                column.SortIndex = -1;
                column.SortOrder = ColumnSortOrder.None;
            }
        }

        /// <summary>Groups by the column (after the groupings there are).</summary>
        public void GroupBy(GridColumn column)
        {
            column.GroupIndex = AllColumns().Count(c => c.GroupIndex > -1 && c != column);
        }

        public void GroupBy(string fieldName)
        {
            var column = AllColumns().FirstOrDefault(c => c.FieldName == fieldName);

            if (column != null)
            {
                GroupBy(column);
            }
        }

        public void UngroupBy(GridColumn column)
        {
            column.GroupIndex = -1;
        }

        public void ClearGrouping()
        {
            foreach (var column in AllColumns())
            {
                column.GroupIndex = -1;
            }
        }

        /// <summary>The view of a detail grid under a master row; the grid's own view for the master row level.</summary>
        public DataViewBase GetViewAt(DependencyObject element)
        {
            for (var current = element; current != null; current = System.Windows.Media.VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current))
            {
                var view = current as DataViewBase;

                if (view != null)
                {
                    return view;
                }

                var grid = current as GridControl;

                if (grid != null)
                {
                    return grid.View;
                }
            }

            return View;
        }

        /// <summary>The rows are sorted through the data controller of the grid's provider.</summary>
        protected override void SortRows(List<int> listIndexes, IComparer<int> comparer)
        {
            var controller = (DataProviderBase as GridDataProvider)?.DataController as StateGridDataController;

            if (controller == null)
            {
                base.SortRows(listIndexes, comparer);
                return;
            }

            controller.SortRows(() => listIndexes.Sort(comparer));
        }

        protected virtual DataProviderBase CreateDataProvider()
        {
            return new GridDataProvider(this);
        }

        protected override void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            base.OnViewChanged(oldView, newView);

            var treeListView = newView as TreeListView;

            if (treeListView != null)
            {
                fDataProvider = treeListView.DataProviderBase;
            }
        }

        private IEnumerable<GridColumn> AllColumns()
        {
            return Columns.Concat(Bands.SelectMany(AllBandColumns));
        }

        private static IEnumerable<GridColumn> AllBandColumns(GridControlBand band)
        {
            return band.Columns.Concat(band.Bands.SelectMany(AllBandColumns));
        }

        private void Adopt(INotifyCollectionChanged items)
        {
            items.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveLogicalChild(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        AddLogicalChild(item);
                    }
                }
            };
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (GridColumn column in e.OldItems)
                {
                    column.OwnerControl = null;
                    RemoveLogicalChild(column);
                }
            }

            if (e.NewItems != null)
            {
                foreach (GridColumn column in e.NewItems)
                {
                    column.OwnerControl = this;
                    AddLogicalChild(column);
                }
            }

            OnColumnDataChanged();
        }

        private void OnBandsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (GridControlBand band in e.NewItems)
                {
                    SetBandOwner(band);
                    AddLogicalChild(band);
                }
            }

            if (e.OldItems != null)
            {
                foreach (GridControlBand band in e.OldItems)
                {
                    RemoveLogicalChild(band);
                }
            }

            OnColumnDataChanged();
        }

        private void SetBandOwner(GridControlBand band)
        {
            band.OwnerControl = this;

            foreach (var column in band.Columns)
            {
                column.OwnerControl = this;
            }

            foreach (var child in band.Bands)
            {
                SetBandOwner(child);
            }
        }

        protected override void OnDataChanged()
        {
            SyncSortInfoFromColumns();
            base.OnDataChanged();
        }

        private void OnColumnDataChanged()
        {
            InvalidateData();
        }

        /// <summary>Lists in SortInfo the columns that have a SortIndex, in its order.</summary>
        private void SyncSortInfoFromColumns()
        {
            if (_sortInfoSync > 0)
            {
                return;
            }

            var sorted = AllColumns().Where(c => c.SortIndex > -1 && c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex)
                .Select(c => new GridSortInfo(c.FieldName, c.SortOrder)).ToList();

            if (sorted.Count == SortInfo.Count && sorted.Zip(SortInfo, (a, b) => a.FieldName == b.FieldName && a.SortOrder == b.SortOrder).All(same => same))
            {
                return;
            }

            _sortInfoSync++;

            try
            {
                SortInfo.BeginUpdate();
                SortInfo.Clear();

                foreach (var info in sorted)
                {
                    SortInfo.Add(info);
                }

                SortInfo.EndUpdate();
            }
            finally
            {
                _sortInfoSync--;
            }
        }

        /// <summary>Gives the columns the SortIndex and SortOrder that SortInfo lists.</summary>
        private void OnSortInfoChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_sortInfoSync > 0)
            {
                return;
            }

            _sortInfoSync++;

            try
            {
                BeginDataUpdate();

                foreach (var column in AllColumns())
                {
                    var index = SortInfo.ToList().FindIndex(s => s.FieldName == column.FieldName);
                    column.SortIndex = index;
                    column.SortOrder = index < 0 ? ColumnSortOrder.None : SortInfo[index].SortOrder;
                }
            }
            finally
            {
                _sortInfoSync--;
                EndDataUpdate();
            }
        }
    }
}
