// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.DataControlBase. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The base of grids and tree lists. It holds the rows of ItemsSource and works out what the
    /// views show: the rows that pass FilterCriteria, in the order of the sorted columns, grouped
    /// by the grouped columns. Data rows have handles 0, 1, ... in that order; group rows have
    /// negative handles. It keeps the current and selected items, computes summaries, asks for
    /// unbound column values (CustomUnboundColumnData) and custom sort results (CustomColumnSort).
    /// It draws nothing of its own.
    /// </summary>
    public abstract class DataControlBase : Control, INotifyPropertyChanged
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue + 1;

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(DataControlBase), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(DataControlBase), new PropertyMetadata(null, OnViewChanged));

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentItemChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(DataControlBase), new PropertyMetadata(null, OnSelectedItemsChanged));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(DataControlBase), new PropertyMetadata(MultiSelectMode.None));

        public static readonly DependencyProperty FilterCriteriaProperty =
            DependencyProperty.Register(nameof(FilterCriteria), typeof(CriteriaOperator), typeof(DataControlBase), new PropertyMetadata(null, OnFilterCriteriaChanged));

        public static readonly DependencyProperty ShowLoadingPanelProperty =
            DependencyProperty.Register(nameof(ShowLoadingPanel), typeof(bool), typeof(DataControlBase));

        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(AutoGenerateColumnsMode), typeof(DataControlBase), new PropertyMetadata(AutoGenerateColumnsMode.None));

        public static readonly DependencyProperty AutoPopulateColumnsProperty =
            DependencyProperty.Register(nameof(AutoPopulateColumns), typeof(bool), typeof(DataControlBase));

        public static readonly DependencyProperty AllowInitiallyFocusedRowProperty =
            DependencyProperty.Register(nameof(AllowInitiallyFocusedRow), typeof(bool), typeof(DataControlBase), new PropertyMetadata(true));

        public static readonly DependencyProperty CurrentColumnProperty =
            DependencyProperty.Register(nameof(CurrentColumn), typeof(ColumnBase), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentColumnChanged));

        /// <summary>
        /// This stub never makes columns from ColumnsSource, ColumnGeneratorStyle or
        /// ColumnGeneratorTemplate, unlike DevExpress, which makes one column for each item of
        /// ColumnsSource.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register(nameof(ColumnsSource), typeof(IEnumerable), typeof(DataControlBase));

        public static readonly DependencyProperty ColumnGeneratorStyleProperty =
            DependencyProperty.Register(nameof(ColumnGeneratorStyle), typeof(Style), typeof(DataControlBase));

        public static readonly DependencyProperty ColumnGeneratorTemplateProperty =
            DependencyProperty.Register(nameof(ColumnGeneratorTemplate), typeof(DataTemplate), typeof(DataControlBase));

        public static readonly DependencyProperty EnableSmartColumnsGenerationProperty =
            DependencyProperty.Register(nameof(EnableSmartColumnsGeneration), typeof(bool), typeof(DataControlBase));

        public static readonly RoutedEvent AutoGeneratedColumnsEvent =
            EventManager.RegisterRoutedEvent(nameof(AutoGeneratedColumns), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DataControlBase));

        public static readonly RoutedEvent ItemsSourceChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ItemsSourceChanged), RoutingStrategy.Direct, typeof(ItemsSourceChangedEventHandler), typeof(DataControlBase));

        private readonly List<object> _source = new List<object>();
        private readonly List<RowEntry> _rows = new List<RowEntry>();
        private readonly List<GroupEntry> _groups = new List<GroupEntry>();
        private readonly HashSet<int> _collapsedGroups = new HashSet<int>();
        private bool _dataValid;
        private int _dataUpdateCount;
        private int _selectionCount;
        private bool _selectionChanged;
        private bool _syncingSelection;
        private INotifyCollectionChanged _observedSource;
        private int _lastVisibleRowCount;

        protected DataControlBase()
        {
            SelectedItems = new System.Collections.ObjectModel.ObservableCollection<object>();
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataViewBase View
        {
            get { return (DataViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>The selected rows (items of ItemsSource), in the order they were selected.</summary>
        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public MultiSelectMode SelectionMode
        {
            get { return (MultiSelectMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public CriteriaOperator FilterCriteria
        {
            get { return (CriteriaOperator)GetValue(FilterCriteriaProperty); }
            set { SetValue(FilterCriteriaProperty, value); }
        }

        /// <summary>The focused column.</summary>
        public ColumnBase CurrentColumn
        {
            get { return (ColumnBase)GetValue(CurrentColumnProperty); }
            set { SetValue(CurrentColumnProperty, value); }
        }

        /// <summary>The items that columns are made from (through ColumnGeneratorStyle).</summary>
        public IEnumerable ColumnsSource
        {
            get { return (IEnumerable)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public Style ColumnGeneratorStyle
        {
            get { return (Style)GetValue(ColumnGeneratorStyleProperty); }
            set { SetValue(ColumnGeneratorStyleProperty, value); }
        }

        public DataTemplate ColumnGeneratorTemplate
        {
            get { return (DataTemplate)GetValue(ColumnGeneratorTemplateProperty); }
            set { SetValue(ColumnGeneratorTemplateProperty, value); }
        }

        public bool EnableSmartColumnsGeneration
        {
            get { return (bool)GetValue(EnableSmartColumnsGenerationProperty); }
            set { SetValue(EnableSmartColumnsGenerationProperty, value); }
        }

        /// <summary>The filter in force, or null when there is none.</summary>
        public CriteriaOperatorInfo ActiveFilterInfo
        {
            get { return ReferenceEquals(FilterCriteria, null) ? null : new CriteriaOperatorInfo(FilterCriteria); }
        }

        public bool ShowLoadingPanel
        {
            get { return (bool)GetValue(ShowLoadingPanelProperty); }
            set { SetValue(ShowLoadingPanelProperty, value); }
        }

        public AutoGenerateColumnsMode AutoGenerateColumns
        {
            get { return (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        public bool AutoPopulateColumns
        {
            get { return (bool)GetValue(AutoPopulateColumnsProperty); }
            set { SetValue(AutoPopulateColumnsProperty, value); }
        }

        public bool AllowInitiallyFocusedRow
        {
            get { return (bool)GetValue(AllowInitiallyFocusedRowProperty); }
            set { SetValue(AllowInitiallyFocusedRowProperty, value); }
        }

        /// <summary>The number of rows (data and group rows) that the views show.</summary>
        public int VisibleRowCount
        {
            // In this stub the count is every entry built from the filtered rows, including rows
            // inside collapsed groups, so it can exceed the range that GetRowHandleByVisibleIndex
            // accepts. DevExpress leaves the children of collapsed groups out, so its visible
            // indexes run from 0 to VisibleRowCount - 1.
            get
            {
                EnsureData();
                return _rows.Count;
            }
        }

        /// <summary>The columns that the control sorts, groups and reads cell values through.</summary>
        protected internal abstract IEnumerable<ColumnBase> DataColumns { get; }

        /// <summary>The sort of the control, in priority order: grouped columns first.</summary>
        public abstract IList<GridSortInfo> ActualSortInfo { get; }

        public event ItemsSourceChangedEventHandler ItemsSourceChanged
        {
            add { AddHandler(ItemsSourceChangedEvent, value); }
            remove { RemoveHandler(ItemsSourceChangedEvent, value); }
        }

        /// <summary>Raised after columns were made for the fields of the items (AutoGenerateColumns).</summary>
        public event RoutedEventHandler AutoGeneratedColumns
        {
            add { AddHandler(AutoGeneratedColumnsEvent, value); }
            remove { RemoveHandler(AutoGeneratedColumnsEvent, value); }
        }

        public event CurrentItemChangedEventHandler CurrentItemChanged;

        public event CurrentColumnChangedEventHandler CurrentColumnChanged;

        /// <summary>Tells of a change of VisibleRowCount.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public event GridSelectionChangedEventHandler SelectionChanged;

        public event GridColumnDataEventHandler CustomUnboundColumnData;

        public event CustomColumnSortEventHandler CustomColumnSort;

        public event CustomSummaryEventHandler CustomSummary;

        /// <summary>Holds back the recomputation of rows until the matching EndDataUpdate.</summary>
        public void BeginDataUpdate()
        {
            _dataUpdateCount++;
        }

        public void EndDataUpdate()
        {
            if (_dataUpdateCount > 0)
            {
                _dataUpdateCount--;
            }

            if (_dataUpdateCount == 0)
            {
                InvalidateData();
            }
        }

        /// <summary>Reads the items source again.</summary>
        public void RefreshData()
        {
            ReloadSource();
        }

        /// <summary>The row (item of ItemsSource) of a handle; for a group row, its first data row.</summary>
        public object GetRow(int rowHandle)
        {
            var index = GetListIndexByRowHandle(rowHandle);
            return index < 0 ? null : _source[index];
        }

        /// <summary>The index in ItemsSource of a data row, or -1.</summary>
        public int GetListIndexByRowHandle(int rowHandle)
        {
            EnsureData();

            if (rowHandle >= 0)
            {
                var dataRows = _rows.Where(r => !r.IsGroup).ToList();
                return rowHandle < dataRows.Count ? dataRows[rowHandle].ListIndex : -1;
            }

            var group = FindGroup(rowHandle);
            return group == null || group.ListIndexes.Count == 0 ? -1 : group.ListIndexes[0];
        }

        /// <summary>The handle of the row at an index of ItemsSource, or InvalidRowHandle when it is filtered out.</summary>
        public int GetRowHandleByListIndex(int listIndex)
        {
            EnsureData();
            var dataRows = _rows.Where(r => !r.IsGroup).ToList();
            var position = dataRows.FindIndex(r => r.ListIndex == listIndex);
            return position < 0 ? InvalidRowHandle : position;
        }

        /// <summary>The handle of the row shown at a place of the views (0 is the first one shown).</summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            EnsureData();
            var visible = VisibleRows().ToList();
            return visible.Count > visibleIndex && visibleIndex >= 0 ? visible[visibleIndex].Handle : InvalidRowHandle;
        }

        public int GetRowVisibleIndexByHandle(int rowHandle)
        {
            EnsureData();
            return VisibleRows().ToList().FindIndex(r => r.Handle == rowHandle);
        }

        public bool IsGroupRowHandle(int rowHandle)
        {
            return rowHandle < 0 && rowHandle != InvalidRowHandle;
        }

        public int GetChildRowCount(int groupRowHandle)
        {
            var group = FindGroup(groupRowHandle);
            return group == null ? 0 : group.Children.Count;
        }

        public int GetChildRowHandle(int groupRowHandle, int childIndex)
        {
            var group = FindGroup(groupRowHandle);
            return group == null || childIndex < 0 || childIndex >= group.Children.Count ? InvalidRowHandle : group.Children[childIndex];
        }

        public bool IsGroupRowExpanded(int groupRowHandle)
        {
            return IsGroupRowHandle(groupRowHandle) && !_collapsedGroups.Contains(groupRowHandle);
        }

        /// <summary>
        /// Expanding or collapsing in this stub only changes the set of collapsed handles; no view
        /// is told and VisibleRowCount does not change. DevExpress updates its views and its
        /// visible rows.
        /// </summary>
        public void ExpandGroupRow(int groupRowHandle)
        {
            _collapsedGroups.Remove(groupRowHandle);
        }

        public void CollapseGroupRow(int groupRowHandle)
        {
            if (IsGroupRowHandle(groupRowHandle))
            {
                _collapsedGroups.Add(groupRowHandle);
            }
        }

        /// <summary>The value of a cell: the column's binding or field of the row, or the unbound value.</summary>
        public object GetCellValue(int rowHandle, string fieldName)
        {
            var index = GetListIndexByRowHandle(rowHandle);

            if (index < 0)
            {
                return null;
            }

            var column = DataColumns.FirstOrDefault(c => c.FieldName == fieldName);
            return column != null ? GetValue(index, column) : GetFieldValue(_source[index], fieldName);
        }

        public object GetCellValue(int rowHandle, ColumnBase column)
        {
            var index = GetListIndexByRowHandle(rowHandle);
            return index < 0 ? null : GetValue(index, column);
        }

        /// <summary>Sets the value of a cell: through the binding or the field of the row, or hands it to CustomUnboundColumnData.</summary>
        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            var index = GetListIndexByRowHandle(rowHandle);

            if (index < 0)
            {
                return;
            }

            var column = DataColumns.FirstOrDefault(c => c.FieldName == fieldName);

            if (column != null && column.UnboundType != UnboundColumnType.Bound)
            {
                CustomUnboundColumnData?.Invoke(this, new GridColumnDataEventArgs(this, column, index, value, false));
                return;
            }

            var property = TypeDescriptor.GetProperties(_source[index])[fieldName];
            property?.SetValue(_source[index], value);
            InvalidateData();
        }

        public void SetCellValue(int rowHandle, ColumnBase column, object value)
        {
            SetCellValue(rowHandle, column.FieldName, value);
        }

        /// <summary>The value that a group row groups by.</summary>
        public object GetGroupRowValue(int groupRowHandle)
        {
            return FindGroup(groupRowHandle)?.Value;
        }

        /// <summary>The value of the column for the group row (the grouped value when the column is the group's).</summary>
        public object GetGroupRowValue(int groupRowHandle, ColumnBase column)
        {
            var group = FindGroup(groupRowHandle);
            return group == null || group.ListIndexes.Count == 0 ? null : GetValue(group.ListIndexes[0], column);
        }

        /// <summary>Works the summaries out again (they are computed when asked for, from the rows shown).</summary>
        public void UpdateTotalSummary()
        {
            InvalidateData();
        }

        public void ExpandAllGroups()
        {
            _collapsedGroups.Clear();
        }

        public void CollapseAllGroups()
        {
            EnsureData();

            foreach (var group in _groups)
            {
                _collapsedGroups.Add(group.Handle);
            }
        }

        /// <summary>Computes a summary over the data rows shown (custom ones through CustomSummary).</summary>
        public object GetTotalSummaryValue(SummaryItemBase item)
        {
            EnsureData();
            var listIndexes = _rows.Where(r => !r.IsGroup).Select(r => r.ListIndex).ToList();
            return ComputeSummary(item, listIndexes, InvalidRowHandle);
        }

        /// <summary>Selects the row of a handle (and, for a group row, nothing else).</summary>
        public void SelectItem(int rowHandle)
        {
            var row = GetRow(rowHandle);

            if (row == null || SelectedItems.Contains(row))
            {
                return;
            }

            SelectedItems.Add(row);
        }

        public void UnselectItem(int rowHandle)
        {
            var row = GetRow(rowHandle);

            if (row != null)
            {
                SelectedItems.Remove(row);
            }
        }

        public void SelectAll()
        {
            BeginSelection();

            try
            {
                EnsureData();

                foreach (var entry in _rows.Where(r => !r.IsGroup))
                {
                    var row = _source[entry.ListIndex];

                    if (!SelectedItems.Contains(row))
                    {
                        SelectedItems.Add(row);
                    }
                }
            }
            finally
            {
                EndSelection();
            }
        }

        public void UnselectAll()
        {
            SelectedItems.Clear();
        }

        /// <summary>The handles of the selected rows.</summary>
        public int[] GetSelectedRowHandles()
        {
            return SelectedItems.Cast<object>().Select(item => GetRowHandleByListIndex(_source.IndexOf(item))).Where(h => h != InvalidRowHandle).ToArray();
        }

        /// <summary>Holds back SelectionChanged until the matching EndSelection, which raises it once.</summary>
        public void BeginSelection()
        {
            _selectionCount++;
        }

        public void EndSelection()
        {
            if (_selectionCount > 0)
            {
                _selectionCount--;
            }

            if (_selectionCount == 0 && _selectionChanged)
            {
                _selectionChanged = false;
                RaiseSelectionChanged(CollectionChangeAction.Refresh, InvalidRowHandle);
            }
        }

        /// <summary>The items of ItemsSource, in their order there.</summary>
        protected internal IList<object> SourceItems
        {
            get { return _source; }
        }

        /// <summary>Marks the rows to be worked out again (sorting, filter, grouping or data changed).</summary>
        protected internal void InvalidateData()
        {
            _dataValid = false;

            if (_dataUpdateCount == 0)
            {
                OnDataChanged();
            }
        }

        /// <summary>Puts the rows (indexes in ItemsSource) in the order of the sort.</summary>
        protected virtual void SortRows(List<int> listIndexes, IComparer<int> comparer)
        {
            listIndexes.Sort(comparer);
        }

        protected virtual void OnDataChanged()
        {
            View?.OnDataChanged();
            var count = VisibleRowCount;

            if (count != _lastVisibleRowCount)
            {
                _lastVisibleRowCount = count;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VisibleRowCount)));
            }
        }

        protected virtual void OnItemsSourceChanged(object oldValue, object newValue)
        {
            ReloadSource();
            RaiseEvent(new ItemsSourceChangedEventArgs(ItemsSourceChangedEvent, this, oldValue, newValue));
        }

        protected virtual void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
            {
                oldView.DataControl = null;
                RemoveLogicalChild(oldView);
            }

            if (newView != null)
            {
                newView.DataControl = this;
                AddLogicalChild(newView);
            }
        }

        /// <summary>The value of a column for a row of ItemsSource.</summary>
        protected internal object GetValue(int listIndex, ColumnBase column)
        {
            var row = _source[listIndex];

            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var e = new GridColumnDataEventArgs(this, column, listIndex, null, true);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }

            if (column.Binding != null)
            {
                return EvaluateBinding(row, column.Binding);
            }

            return GetFieldValue(row, column.FieldName);
        }

        protected internal static object GetFieldValue(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            object value = row;

            foreach (var part in fieldName.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }

                var property = TypeDescriptor.GetProperties(value)[part];

                if (property == null)
                {
                    return null;
                }

                value = property.GetValue(value);
            }

            return value;
        }

        private static object EvaluateBinding(object row, Binding binding)
        {
            var probe = new BindingProbe();
            var copy = new Binding
            {
                Path = binding.Path,
                Converter = binding.Converter,
                ConverterParameter = binding.ConverterParameter,
                Mode = BindingMode.OneTime,
                Source = row
            };
            BindingOperations.SetBinding(probe, BindingProbe.ValueProperty, copy);
            var value = probe.GetValue(BindingProbe.ValueProperty);
            BindingOperations.ClearBinding(probe, BindingProbe.ValueProperty);
            return value;
        }

        private void ReloadSource()
        {
            if (_observedSource != null)
            {
                _observedSource.CollectionChanged -= OnSourceCollectionChanged;
                _observedSource = null;
            }

            _source.Clear();
            var items = ItemsSource as IEnumerable;

            if (items is IListSource)
            {
                items = ((IListSource)items).GetList();
            }

            if (items != null)
            {
                _source.AddRange(items.Cast<object>());
                _observedSource = items as INotifyCollectionChanged;

                if (_observedSource != null)
                {
                    _observedSource.CollectionChanged += OnSourceCollectionChanged;
                }
            }

            _collapsedGroups.Clear();
            InvalidateData();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _source.Clear();
            _source.AddRange(((IEnumerable)sender).Cast<object>());
            InvalidateData();
        }

        private void EnsureData()
        {
            if (_dataValid)
            {
                return;
            }

            _dataValid = true;
            _rows.Clear();
            _groups.Clear();

            var indexes = Enumerable.Range(0, _source.Count).Where(PassesFilter).ToList();
            var sortInfo = ActualSortInfo;

            if (sortInfo.Count > 0)
            {
                SortRows(indexes, new RowComparer(this, sortInfo));
            }

            var groupFields = DataColumns.OfType<GridColumn>().Where(c => c.GroupIndex > -1).OrderBy(c => c.GroupIndex).ToList();
            var dataHandle = 0;
            var groupHandle = -1;
            BuildRows(indexes, groupFields, 0, null, ref dataHandle, ref groupHandle);
        }

        private void BuildRows(List<int> indexes, List<GridColumn> groupColumns, int level, GroupEntry parent, ref int dataHandle, ref int groupHandle)
        {
            if (level >= groupColumns.Count)
            {
                foreach (var index in indexes)
                {
                    var handle = dataHandle++;
                    _rows.Add(new RowEntry { Handle = handle, ListIndex = index, Level = level });
                    parent?.Children.Add(handle);
                }

                return;
            }

            var column = groupColumns[level];

            foreach (var part in indexes.GroupBy(i => GetValue(i, column)))
            {
                var group = new GroupEntry { Handle = groupHandle--, Value = part.Key, Level = level, ListIndexes = part.ToList() };
                _groups.Add(group);
                _rows.Add(new RowEntry { Handle = group.Handle, ListIndex = part.First(), Level = level, IsGroup = true });
                parent?.Children.Add(group.Handle);
                BuildRows(part.ToList(), groupColumns, level + 1, group, ref dataHandle, ref groupHandle);
            }
        }

        private IEnumerable<RowEntry> VisibleRows()
        {
            var hiddenFrom = int.MaxValue;

            foreach (var row in _rows)
            {
                if (row.Level > hiddenFrom)
                {
                    continue;
                }

                hiddenFrom = int.MaxValue;
                yield return row;

                if (row.IsGroup && _collapsedGroups.Contains(row.Handle))
                {
                    hiddenFrom = row.Level;
                }
            }
        }

        private bool PassesFilter(int listIndex)
        {
            var criteria = FilterCriteria;

            if (ReferenceEquals(criteria, null))
            {
                return true;
            }

            var row = _source[listIndex];
            var evaluator = new ExpressionEvaluator(TypeDescriptor.GetProperties(row), criteria);
            var result = evaluator.Evaluate(row);
            return result is bool && (bool)result;
        }

        private GroupEntry FindGroup(int groupRowHandle)
        {
            EnsureData();
            return _groups.FirstOrDefault(g => g.Handle == groupRowHandle);
        }

        private object ComputeSummary(SummaryItemBase item, IList<int> listIndexes, int groupRowHandle)
        {
            var column = DataColumns.FirstOrDefault(c => c.FieldName == item.FieldName);
            Func<int, object> valueOf = index => column != null ? GetValue(index, column) : GetFieldValue(_source[index], item.FieldName);

            switch (item.SummaryType)
            {
                case SummaryItemType.Count:
                    return listIndexes.Count;
                case SummaryItemType.Sum:
                    return listIndexes.Select(valueOf).Where(v => v != null).Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryItemType.Average:
                    var numbers = listIndexes.Select(valueOf).Where(v => v != null).Select(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture)).ToList();
                    return numbers.Count == 0 ? (object)null : numbers.Average();
                case SummaryItemType.Min:
                    return listIndexes.Select(valueOf).Where(v => v != null).OrderBy(v => v, ValueComparer.Instance).FirstOrDefault();
                case SummaryItemType.Max:
                    return listIndexes.Select(valueOf).Where(v => v != null).OrderByDescending(v => v, ValueComparer.Instance).FirstOrDefault();
                // This stub raises only the Start and Calculate steps and returns TotalValue after
                // the last Calculate. DevExpress also raises a Finalize step, where the handler
                // can set the final TotalValue.
                case SummaryItemType.Custom:
                    var start = new CustomSummaryEventArgs(CustomSummaryProcess.Start, item, groupRowHandle, groupRowHandle != InvalidRowHandle, null);
                    CustomSummary?.Invoke(this, start);
                    var total = start.TotalValue;

                    foreach (var index in listIndexes)
                    {
                        var step = new CustomSummaryEventArgs(CustomSummaryProcess.Calculate, item, GetRowHandleByListIndex(index), groupRowHandle != InvalidRowHandle, total);
                        CustomSummary?.Invoke(this, step);
                        total = step.TotalValue;
                    }

                    return total;
                default:
                    return null;
            }
        }

        private void RaiseSelectionChanged(CollectionChangeAction action, int rowHandle)
        {
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs(this, action, rowHandle));
        }

        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_syncingSelection)
            {
                _syncingSelection = true;
                SelectedItem = SelectedItems.Count > 0 ? SelectedItems[0] : null;
                _syncingSelection = false;
            }

            if (_selectionCount > 0)
            {
                _selectionChanged = true;
                return;
            }

            var action = e.Action == NotifyCollectionChangedAction.Add ? CollectionChangeAction.Add
                : e.Action == NotifyCollectionChangedAction.Remove ? CollectionChangeAction.Remove
                : CollectionChangeAction.Refresh;
            var item = e.NewItems != null && e.NewItems.Count > 0 ? e.NewItems[0] : e.OldItems != null && e.OldItems.Count > 0 ? e.OldItems[0] : null;
            var handle = item == null ? InvalidRowHandle : GetRowHandleByListIndex(_source.IndexOf(item));
            RaiseSelectionChanged(action, handle);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue);
        }

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue);
        }

        private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DataControlBase)d;
            control.View?.SyncFocusedRow();
            control.CurrentItemChanged?.Invoke(control, new CurrentItemChangedEventArgs(e.OldValue, e.NewValue));
        }

        private static void OnCurrentColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DataControlBase)d;
            control.CurrentColumnChanged?.Invoke(control, new CurrentColumnChangedEventArgs((ColumnBase)e.OldValue, (ColumnBase)e.NewValue));
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DataControlBase)d;

            if (!control._syncingSelection && control.SelectedItems != null)
            {
                control._syncingSelection = true;
                control.SelectedItems.Clear();

                if (e.NewValue != null)
                {
                    control.SelectedItems.Add(e.NewValue);
                }

                control._syncingSelection = false;
            }
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DataControlBase)d;
            var oldItems = e.OldValue as INotifyCollectionChanged;
            var newItems = e.NewValue as INotifyCollectionChanged;

            if (oldItems != null)
            {
                oldItems.CollectionChanged -= control.OnSelectedItemsCollectionChanged;
            }

            if (newItems != null)
            {
                newItems.CollectionChanged += control.OnSelectedItemsCollectionChanged;
            }
        }

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).InvalidateData();
        }

        private sealed class RowEntry
        {
            public int Handle;
            public int ListIndex;
            public int Level;
            public bool IsGroup;
        }

        private sealed class GroupEntry
        {
            public int Handle;
            public object Value;
            public int Level;
            public List<int> ListIndexes = new List<int>();
            public List<int> Children = new List<int>();
        }

        /// <summary>Holds the value a binding gives for a row.</summary>
        private sealed class BindingProbe : DependencyObject
        {
            public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(object), typeof(BindingProbe));
        }

        /// <summary>Orders values: nulls first, then by IComparable, else by text.</summary>
        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }

                if (x.GetType() == y.GetType() && x is IComparable)
                {
                    return ((IComparable)x).CompareTo(y);
                }

                return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
            }
        }

        /// <summary>Compares rows by the sorted columns; custom-sorted columns ask CustomColumnSort.</summary>
        private sealed class RowComparer : IComparer<int>
        {
            private readonly DataControlBase _owner;
            private readonly IList<GridSortInfo> _sortInfo;

            public RowComparer(DataControlBase owner, IList<GridSortInfo> sortInfo)
            {
                _owner = owner;
                _sortInfo = sortInfo;
            }

            public int Compare(int x, int y)
            {
                foreach (var sort in _sortInfo)
                {
                    var column = _owner.DataColumns.FirstOrDefault(c => c.FieldName == sort.FieldName);
                    var value1 = column != null ? _owner.GetValue(x, column) : GetFieldValue(_owner._source[x], sort.FieldName);
                    var value2 = column != null ? _owner.GetValue(y, column) : GetFieldValue(_owner._source[y], sort.FieldName);
                    int result;

                    if (column != null && column.SortMode == DevExpress.XtraGrid.ColumnSortMode.Custom && _owner.CustomColumnSort != null)
                    {
                        var e = new CustomColumnSortEventArgs(column, x, y, value1, value2, sort.ColumnSortOrder);
                        _owner.CustomColumnSort(_owner, e);
                        result = e.Handled ? e.Result : ValueComparer.Instance.Compare(value1, value2);
                    }
                    else if (column != null && column.SortMode == DevExpress.XtraGrid.ColumnSortMode.DisplayText)
                    {
                        result = string.Compare(Convert.ToString(value1, CultureInfo.CurrentCulture), Convert.ToString(value2, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
                    }
                    else
                    {
                        result = ValueComparer.Instance.Compare(value1, value2);
                    }

                    if (result != 0)
                    {
                        return sort.SortOrder == System.ComponentModel.ListSortDirection.Descending ? -result : result;
                    }
                }

                return x.CompareTo(y);
            }
        }
    }
}
