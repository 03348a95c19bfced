// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid.Native;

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
            Bands = new DevExpress.Xpf.Core.ObservableCollectionCore<GridControlBand>();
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

        public DevExpress.Xpf.Core.ObservableCollectionCore<GridControlBand> Bands { get; }

        public GridSummaryItemCollection TotalSummary { get; }

        public GridSummaryItemCollection GroupSummary { get; }

        /// <summary>The sorted fields, in priority order.</summary>
        public SortInfoCollection SortInfo { get; }

        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(GridControl), new PropertyMetadata(true, OnViewSettingChanged));

        public static readonly DependencyProperty BestFitModeProperty =
            DependencyProperty.Register(nameof(BestFitMode), typeof(BestFitMode), typeof(GridControl), new PropertyMetadata(BestFitMode.Default, OnViewSettingChanged));

        public static readonly DependencyProperty ShowSearchPanelCloseButtonProperty =
            DependencyProperty.Register(nameof(ShowSearchPanelCloseButton), typeof(bool), typeof(GridControl), new PropertyMetadata(true, OnViewSettingChanged));

        public static readonly DependencyProperty CurrentViewPathProperty =
            DependencyProperty.Register(nameof(CurrentViewPath), typeof(string), typeof(GridControl));

        public static readonly DependencyProperty UnboundDataSourceProperty =
            DependencyProperty.Register(nameof(UnboundDataSource), typeof(object), typeof(GridControl));

        public static readonly DependencyProperty DetailDescriptorProperty =
            DependencyProperty.Register(nameof(DetailDescriptor), typeof(DetailDescriptorBase), typeof(GridControl));

        /// <summary>Given to the view (when it is a grid view) as its ShowGroupPanel.</summary>
        public bool ShowGroupPanel
        {
            get { return (bool)GetValue(ShowGroupPanelProperty); }
            set { SetValue(ShowGroupPanelProperty, value); }
        }

        /// <summary>Given to the view (when it is a table or tree view) as its BestFitMode.</summary>
        public BestFitMode BestFitMode
        {
            get { return (BestFitMode)GetValue(BestFitModeProperty); }
            set { SetValue(BestFitModeProperty, value); }
        }

        /// <summary>Given to the view as its ShowSearchPanelCloseButton.</summary>
        public bool ShowSearchPanelCloseButton
        {
            get { return (bool)GetValue(ShowSearchPanelCloseButtonProperty); }
            set { SetValue(ShowSearchPanelCloseButtonProperty, value); }
        }

        /// <summary>The path of the view (XAML) that shows the grid.</summary>
        public string CurrentViewPath
        {
            get { return (string)GetValue(CurrentViewPathProperty); }
            set { SetValue(CurrentViewPathProperty, value); }
        }

        /// <summary>The source of the values of unbound columns.</summary>
        public object UnboundDataSource
        {
            get { return GetValue(UnboundDataSourceProperty); }
            set { SetValue(UnboundDataSourceProperty, value); }
        }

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

        public event RowEventHandler GroupRowExpanded;

        public event RowEventHandler GroupRowCollapsed;

        /// <summary>Expands the group row and raises GroupRowExpanded.</summary>
        public new void ExpandGroupRow(int groupRowHandle)
        {
            base.ExpandGroupRow(groupRowHandle);
            // The expanded event is raised right after the row is expanded, and no
            // GroupRowExpanding event comes first. In DevExpress, a GroupRowExpanding handler can
            // stop the expansion by setting Allow to false; here every call expands.
            GroupRowExpanded?.Invoke(this, new RowEventArgs(groupRowHandle, GetRow(groupRowHandle)));
        }

        /// <summary>Collapses the group row and raises GroupRowCollapsed.</summary>
        public new void CollapseGroupRow(int groupRowHandle)
        {
            base.CollapseGroupRow(groupRowHandle);
            // The same holds for collapsing: no GroupRowCollapsing event is raised first, so
            // nothing can stop the collapse. In DevExpress, a handler of that event can cancel it.
            GroupRowCollapsed?.Invoke(this, new RowEventArgs(groupRowHandle, GetRow(groupRowHandle)));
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

        /// <summary>Writes the layout of the columns (field, place, width, sort, group) as XML.</summary>
        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            // The layout written here is only one Column element per column, with field, name,
            // visibility, place, width, sort and group attributes. DevExpress saves the layout
            // through its own serializer, with many more properties of the grid and view. Only
            // this stub's RestoreLayoutFromStream reads the format written here.
            var layout = new System.Xml.Linq.XElement("GridLayout",
                AllColumns().Select(c => new System.Xml.Linq.XElement("Column",
                    new System.Xml.Linq.XAttribute("FieldName", c.FieldName ?? string.Empty),
                    new System.Xml.Linq.XAttribute("Name", c.Name ?? string.Empty),
                    new System.Xml.Linq.XAttribute("Visible", c.Visible),
                    new System.Xml.Linq.XAttribute("VisibleIndex", c.VisibleIndex),
                    new System.Xml.Linq.XAttribute("Width", c.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XAttribute("SortIndex", c.SortIndex),
                    new System.Xml.Linq.XAttribute("SortOrder", c.SortOrder),
                    new System.Xml.Linq.XAttribute("GroupIndex", c.GroupIndex))));
            layout.Save(stream);
        }

        /// <summary>Gives the columns the layout that SaveLayoutToStream wrote (matched by field name).</summary>
        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var layout = System.Xml.Linq.XElement.Load(stream);
            BeginDataUpdate();

            try
            {
                foreach (var element in layout.Elements("Column"))
                {
                    var column = AllColumns().FirstOrDefault(c => c.FieldName == (string)element.Attribute("FieldName"));

                    if (column == null)
                    {
                        continue;
                    }

                    column.Visible = (bool)element.Attribute("Visible");
                    column.VisibleIndex = (int)element.Attribute("VisibleIndex");
                    column.Width = double.Parse((string)element.Attribute("Width"), System.Globalization.CultureInfo.InvariantCulture);
                    column.SortIndex = (int)element.Attribute("SortIndex");
                    column.SortOrder = (ColumnSortOrder)System.Enum.Parse(typeof(ColumnSortOrder), (string)element.Attribute("SortOrder"));
                    column.GroupIndex = (int)element.Attribute("GroupIndex");
                }
            }
            finally
            {
                EndDataUpdate();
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
            ApplyViewSettings();

            var treeListView = newView as TreeListView;

            if (treeListView != null)
            {
                fDataProvider = treeListView.DataProviderBase;
            }
        }

        /// <summary>Gives the view the settings that were set on the grid.</summary>
        private void ApplyViewSettings()
        {
            var view = View;

            if (view == null)
            {
                return;
            }

            if (ReadLocalValue(ShowSearchPanelCloseButtonProperty) != DependencyProperty.UnsetValue)
            {
                view.ShowSearchPanelCloseButton = ShowSearchPanelCloseButton;
            }

            var gridView = view as GridViewBase;

            if (gridView != null && ReadLocalValue(ShowGroupPanelProperty) != DependencyProperty.UnsetValue)
            {
                gridView.ShowGroupPanel = ShowGroupPanel;
            }

            var dataView = view as GridDataViewBase;

            if (dataView != null && ReadLocalValue(BestFitModeProperty) != DependencyProperty.UnsetValue)
            {
                dataView.BestFitMode = BestFitMode;
            }
        }

        private static void OnViewSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridControl)d).ApplyViewSettings();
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
                .Select((c, i) => new GridSortInfo(c.FieldName, c.SortOrder) { SortIndex = i }).ToList();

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
                    column.SortOrder = index < 0 ? ColumnSortOrder.None : SortInfo[index].ColumnSortOrder;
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
