/*
 * Drives a DevExpress grid from ListView settings. Whenever CurrentListView or EntityType changes,
 * ApplyListViewSettings picks the view kind, rebuilds bands, columns, summaries and format
 * conditions, can add a row-number column, and later loads a detail descriptor from a template.
 * The view kind is switched through ChangeView, which shares the _changeViewHandled flag with its
 * callers, so every call to it is followed by clearing that flag. With AllowServerSorting on, a
 * server-mode data provider is used, and SortInfo changes are copied into the view model's
 * ColumnSorts before a refresh. _initialSortingCounter keeps the grid's own sort changes out of
 * that path, and _headerClickSortIsReady admits one header-click sort at a time. When focus moves
 * between master and detail views, the view model is told which detail model is current.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Grid.TreeList;
using Microsoft.Scripting.Utils;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Listens for SortInfo changes through a weak event manager rather than a normal handler. The
    /// IWeakEventListener implementation is the route by which those changes reach the grid.
    /// </summary>
    public class DalritorWpfGrid : DalritorCommonGrid, IWeakEventListener
    {
        /// <summary>Свойство зависимости для текущего представления.</summary>
        public static readonly DependencyProperty CurrentListViewProperty = 
            DependencyProperty.Register(
                "CurrentListView", 
                typeof (ListView), 
                typeof (DalritorWpfGrid), 
                new PropertyMetadata(CurrentListViewChanged));

        /// <summary>Свойство зависимости для типа сущностей в представлении.</summary>
        public static readonly DependencyProperty EntityTypeProperty =
            DependencyProperty.Register(
                "EntityType", 
                typeof (EntityType), 
                typeof (DalritorWpfGrid), 
                new PropertyMetadata(EntityTypeChanged));

        /// <summary>Свойство зависимости для отрисовки грида.</summary>
        public static readonly DependencyProperty GridViewStyleProperty =
            DependencyProperty.Register(
                "GridViewStyle", 
                typeof (GridViewStyle), 
                typeof (DalritorWpfGrid), 
                new PropertyMetadata(GridViewStyleChangedCallback));

        /// <summary>Свойство зависимости для шаблона детального представления.</summary>
        public static readonly DependencyProperty DetailDescriptorTemplateProperty = 
            DependencyProperty.Register(
                "DetailDescriptorTemplate", 
                typeof (DataTemplate), 
                typeof (DalritorWpfGrid), 
                new PropertyMetadata(null));

        /// <summary>Свойство зависимости для уже созданного подчиняющего таблицею грида.</summary>
        public static readonly DependencyProperty DetailPatternGridProperty = 
            DependencyProperty.Register(
                "DetailPatternGrid", 
                typeof (DalritorWpfGrid), 
                typeof (DalritorWpfGrid), 
                new PropertyMetadata(null));

        /// <summary>Свойство зависимости флага, указывающего на использование серверной сортировки.</summary>
        public static readonly DependencyProperty AllowServerSortingProperty =
            DependencyProperty.Register(
                "AllowServerSorting",
                typeof(bool),
                typeof(DalritorWpfGrid),
                new PropertyMetadata(false, AllowServerSortingChanged));

        /// <summary>Ширина столбца с номером строки по умолчанию.</summary>
        private const int NUMBER_COLUMN_WIDTH = 30;

        /// <summary>Имя столбца с номером строки.</summary>
        private const string NUMBER_COLUMN_NAME = "__row_number__";

        /// <summary>Кол-во строк для вычисления оптимальной ширины.</summary>
        private const int BEST_FIT_MAX_ROW_COUNT = 200;

        /// <summary>
        /// Признак того, что обработка изменения вида отчета выполнена.
        /// </summary>
        /// <remarks>
        /// По какой-то причине изменение вида не обрабатывается. В результате чего пользователю отображается неверный вид.
        /// Возможно, попытка установки вида раньше, чем создано визуальное дерево. Однако, есть возможность, что изменение
        /// обрабатывается в другом потоке (из-за биндинга).
        /// </remarks>
        private bool _changeViewHandled;
        /// <summary>
        /// Above zero while the grid sets sort order itself, in ResetSorting and
        /// ApplyListViewSettings. OnSortInfoOnCollectionChanged ignores SortInfo changes during
        /// that time, so reapplying settings does not start a server refresh. Each increment is
        /// paired with a decrement in a finally block, so nested or failing applies leave the
        /// counter balanced.
        /// </summary>
        private int _initialSortingCounter;
        /// <summary>
        /// Set when a header click starts a server-side sort. Cleared once the resulting SortInfo
        /// change has been forwarded to the view model. While set, further header clicks are
        /// cancelled.
        /// </summary>
        private bool _headerClickSortIsReady;

        /// <summary>Столбец с номером записи.</summary>
        private RowIndexGridColumn NumberColumn
        {
            get
            {
                // Searches only the flat Columns collection and returns null when no
                // RowIndexGridColumn is there, so a number column placed inside a band is not
                // found.
                return (RowIndexGridColumn) Columns.FirstOrDefault(c => c is RowIndexGridColumn);
            }
        }

        /// <summary>
        /// Makes the check of _changeViewHandled, the view replacement and the setting of the flag
        /// happen as one step in ChangeView.
        /// </summary>
        private readonly object _viewLock = new object();

        /// <summary>
        /// Both constructors end in the same Initialize call, so the grid starts with a configured
        /// table view whichever one is used.
        /// </summary>
        public DalritorWpfGrid(IDataControlOriginationElement originationElement)
            : base(originationElement)
        {
            Initialize();
        }

        public DalritorWpfGrid()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The search operator, filter condition, highlighting and panel buttons below are set
            // only on this first table view. Views created later by ChangeView are new instances
            // without them; ApplyBaseView sets only the search panel mode and find mode.
            var tableView = CreateTableView();

            tableView.SearchPanelFindMode = FindMode.Default;
            tableView.SearchPanelCriteriaOperatorType = CriteriaOperatorType.And;
            tableView.SearchPanelFindFilter = FilterCondition.Contains;
            tableView.SearchPanelHighlightResults = true;
            tableView.ShowSearchPanelCloseButton = true;
            tableView.ShowSearchPanelFindButton = false;
            tableView.ShowSearchPanelMRUButton = true;

            View = tableView;
            // No row gets focus automatically, and columns come only from the list-view settings,
            // never from the item type's properties.
            AllowInitiallyFocusedRow = false;
            AutoGenerateColumns = AutoGenerateColumnsMode.None;

            SetValue(
                RenderOptions.BitmapScalingModeProperty,
                BitmapScalingMode.NearestNeighbor);

            // Starts the grid with HasVisibleRows true for EmptyGridHelper.
            SetValue(EmptyGridHelper.HasVisibleRowsProperty, true);

            DataContextChanged += OnDataContextChanged;
            CustomUnboundColumnData += OnCustomUnboundColumnData;

            // The SortInfo collection does not keep the grid alive through this subscription; its
            // changes arrive in ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(SortInfo, this);
        }

        /// <summary>
        /// This callback and EntityTypeChanged both call ApplyListViewSettings, which returns early
        /// until both properties are set, so the two may be assigned in either order.
        /// </summary>
        private static void CurrentListViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DalritorWpfGrid)?.ApplyListViewSettings();
        }

        public ListView CurrentListView
        {
            get { return (ListView)GetValue(CurrentListViewProperty); }
            set { SetValue(CurrentListViewProperty, value); }
        }

        private static void EntityTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DalritorWpfGrid)?.ApplyListViewSettings();
        }

        public EntityType EntityType
        {
            get { return (EntityType)GetValue(EntityTypeProperty); }
            set { SetValue(EntityTypeProperty, value); }
        }

        /// <summary>
        /// The static callback forwards to the virtual instance method so derived grids can extend
        /// the reaction to a style change.
        /// </summary>
        private static void GridViewStyleChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DalritorWpfGrid)?.GridViewStyleChangedCallback(e);
        }

        /// <summary>
        /// WPF raises this callback only when the GridViewStyle value actually changes, which is
        /// why ApplyListViewSettings also calls ChangeView directly.
        /// </summary>
        protected virtual void GridViewStyleChangedCallback(DependencyPropertyChangedEventArgs e)
        {
            // ChangeView runs first and sets the flag; clearing it afterwards lets the next style
            // change through.
            ChangeView((GridViewStyle)e.NewValue);
            _changeViewHandled = false;
        }

        /// <summary>
        /// Replaces View only when the current one is of another kind, so a repeated call with the
        /// same style keeps the existing view and its settings. For example, a
        /// ServerModeTreeListView already in place is kept for TreeListView style, because
        /// CreateTreeListView returns that class as a TreeListView. After a switch the flag stays
        /// set until the caller clears it.
        /// </summary>
        private void ChangeView(GridViewStyle newStyle)
        {
            lock (_viewLock)
            {
                // Skips the switch while the flag is set; each caller clears it right after its
                // call.
                if (_changeViewHandled)
                {
                    // A set flag means a call made since the last clearing has already brought
                    // View in line, so nothing is replaced.
                    return;
                }

                switch (newStyle)
                {
                    case GridViewStyle.TableView:
                        if (View as TableView == null)
                        {
                            View = CreateTableView();
                        }

                        break;

                    case GridViewStyle.CardView:
                        if (View as CardView == null)
                        {
                            View = new CardView();
                        }

                        break;
                    case GridViewStyle.TreeListView:
                        if (View as TreeListView == null)
                        {
                            View = CreateTreeListView();
                        }

                        break;

                    default:
                        // A style outside the three handled kinds throws before the flag is set,
                        // so the flag stays clear.
                        throw new ArgumentOutOfRangeException();
                }

                // Set after any handled style, including one where View already matched and
                // nothing was replaced.
                _changeViewHandled = true;
            }
        }

        /// <summary>
        /// Стиль отрисовки грида.
        /// </summary>
        public GridViewStyle GridViewStyle
        {
            get { return (GridViewStyle)GetValue(GridViewStyleProperty); }
            set { SetValue(GridViewStyleProperty, value); }
        }

        /// <summary>
        /// Шаблон детального представления.
        /// </summary>
        public DataTemplate DetailDescriptorTemplate
        {
            get { return (DataTemplate)GetValue(DetailDescriptorTemplateProperty); }
            set { SetValue(DetailDescriptorTemplateProperty, value); }
        }

        /// <summary>
        /// Уже созданный подчиняющий таблицу грид.
        /// </summary>
        public DalritorWpfGrid DetailPatternGrid
        {
            get { return (DalritorWpfGrid)GetValue(DetailPatternGridProperty); }
            set { SetValue(DetailPatternGridProperty, value); }
        }

        /// <summary>
        /// The cast assumes the property is only set on a DalritorWpfGrid, which the registration
        /// guarantees.
        /// </summary>
        private static void AllowServerSortingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DalritorWpfGrid) d).OnAllowServerSortingChanged(e);
        }

        protected void OnAllowServerSortingChanged(DependencyPropertyChangedEventArgs e)
        {
            // A server-sort change alters which class CreateTreeListView returns, so a tree view
            // is rebuilt here to become either a ServerModeTreeListView or a plain TreeListView.
            // Setting View passes through OnPropertyChanged, which moves the header-click handler
            // and raises GridViewChanged.
            if (GridViewStyle == GridViewStyle.TreeListView)
            {
                View = CreateTreeListView();
            }

            // Table and card views keep their view object; serverSortingChanged forces a newly
            // created data provider for them.
            ValidateDataProvider(serverSortingChanged: true);
        }

        public bool AllowServerSorting
        {
            get { return (bool)GetValue(AllowServerSortingProperty); }
            set { SetValue(AllowServerSortingProperty, value); }
        }

        /// <summary>
        /// The choice follows AllowServerSorting at the moment of the call, so ValidateDataProvider
        /// must run after that property has changed.
        /// </summary>
        protected override DataProviderBase CreateDataProvider()
        {
            if (!AllowServerSorting)
            {
                return base.CreateDataProvider();
            }

            return new ServerModeGridDataProvider(this);
        }

        /// <summary>
        /// Keeps fDataProvider consistent with the current View. The order of the checks matters:
        /// ServerModeTreeListView is itself a TreeListView, so it has to be tested first, or the
        /// tree branch would return without taking its provider.
        /// </summary>
        private void ValidateDataProvider(bool serverSortingChanged = false)
        {
            if (View is ServerModeTreeListView)
            {
                // A server-mode tree supplies its own provider, which becomes the grid's provider.
                fDataProvider = ((ServerModeTreeListView)View).GetDataProviderBase();
            }
            else if (View is TreeListView)
            {
                // TreeListView проставляет свой источник данных.
                return;
            }
            else if (DataProviderBase is TreeListDataProvider || serverSortingChanged)
            {
                // вернули обычный источник данных, если до этого был древовидный, или изменилась серверная сортировка
                fDataProvider = CreateDataProvider();
            }
        }

        protected TableView CreateTableView()
        {
            return new TableView();
        }

        /// <summary>
        /// Which tree class is returned depends on AllowServerSorting, so
        /// OnAllowServerSortingChanged calls this again after that value changes.
        /// </summary>
        protected TreeListView CreateTreeListView()
        {
            if (AllowServerSorting)
            {
                return new ServerModeTreeListView();
            }

            return new TreeListView();
        }

        /// <summary>
        /// Reached through ReceiveWeakEvent on every SortInfo change. Only changes made outside the
        /// grid's own sorting, with server sorting on, are forwarded: ColumnSorts is rebuilt in
        /// SortInfo order and RefreshCommand reloads the data. For example, sorting by Name
        /// ascending and then by Date descending yields two entries in that order.
        /// </summary>
        protected virtual void OnSortInfoOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_initialSortingCounter == 0 && AllowServerSorting)
            {
                if (ViewModel != null)
                {
                    ViewModel.ColumnSorts.Clear();

                    foreach (var sortInfo in SortInfo)
                    {
                        ViewModel.ColumnSorts.Add(sortInfo.FieldName, sortInfo.SortOrder.ToSortDirection());
                    }

                    ViewModel.RefreshCommand.Execute(null);
                }

                // Cleared even without a view model, so the next header click can start a new
                // server sort.
                _headerClickSortIsReady = false;
            }
        }

        /// <summary>
        /// Acts only in server-sort mode with a view model present. Otherwise the click keeps the
        /// grid's default sorting behaviour.
        /// </summary>
        protected virtual void ViewOnColumnHeaderClick(object sender, ColumnHeaderClickEventArgs e)
        {
            // выполняется серверная сортировка, но предыдущая сортировка ещё не завершена
            // данные в грид ещё не подгружены, поэтому поставим флаг и отменим сортировку
            if (ViewModel != null && AllowServerSorting)
            {
                // While a sort from an earlier click is pending or data is still loading, the
                // click is consumed and no sort happens.
                if (_headerClickSortIsReady || ViewModel.IsLoading)
                {
                    e.AllowSorting = false;
                    e.Handled = true;

                    return;
                }

                // For a sortable column, the flag blocks further clicks until
                // OnSortInfoOnCollectionChanged sees the resulting SortInfo change and clears it.
                // A click on an unsortable column leaves the flag and the event arguments
                // unchanged.
                if (e.Column.ActualAllowSorting)
                {
                    _headerClickSortIsReady = true;
                    e.AllowSorting = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>Источник данных, отображаемый таблицей.</summary>
        private BaseEntitiesGridViewModel ViewModel
        {
            // Null when DataContext is not a BaseEntitiesGridViewModel. Server sort forwarding and
            // header-click blocking then do nothing.
            get { return DataContext as BaseEntitiesGridViewModel; }
        }

        public event EventHandler<GridViewChangedEventArgs> GridViewChanged;

        /// <summary>
        /// Called from OnPropertyChanged whenever View changes. The FocusedViewChanged handler is
        /// moved from the old view to the new one, but only root views are subscribed, so focus
        /// tracking runs from the master grid.
        /// </summary>
        protected virtual void OnGridViewChanged(GridViewChangedEventArgs e)
        {
            if (Equals(e.OldView, e.NewView))
            {
                return;
            }

            if (e.OldView != null)
            {
                // Unsubscribing from the old view keeps a discarded view from still invoking the
                // handler.
                e.OldView.FocusedViewChanged -= MainViewOnFocusedViewChanged;
            }

            if (e.NewView != null && e.NewView.IsRootView)
            {
                e.NewView.FocusedViewChanged += MainViewOnFocusedViewChanged;
            }

            GridViewChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Обработчик изменения текущего представления.
        /// </summary>
        private void MainViewOnFocusedViewChanged(object sender, FocusedViewChangedEventArgs e)
        {
            // The newly focused view must belong to a DalritorWpfGrid, or the cast throws.
            var dataContextGrid = (DalritorWpfGrid)e.NewView.DataControl;
            var viewContext = dataContextGrid.DataContext;
            // Only a focused grid whose context is an EntityViewModel yields a detail model;
            // focusing any other view yields null, which then becomes the current detail model.
            var newEntityViewModel = viewContext as EntityViewModel;
            var detailViewModel = newEntityViewModel?.DetailGridViewModel;

            var viewModel = ViewModel as SimpleEntitiesGridViewModel;

            // Only a SimpleEntitiesGridViewModel context tracks the current detail model; other
            // contexts ignore focus changes.
            if (viewModel == null)
            {
                return;
            }

            // Assigns only on change, so refocusing the same detail view does not reassign.
            if (viewModel.CurrentDetailGridViewModel == detailViewModel)
            {
                return;
            }

            viewModel.CurrentDetailGridViewModel = detailViewModel;
        }

        /// <summary>
        /// The weak event manager calls this method. Returning true reports the event as handled.
        /// Collection changes come from the SortInfo subscription made in Initialize and are routed
        /// to the sort handler; any other manager type returns false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                OnSortInfoOnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restores each column's sort index and order from CurrentListView and leaves everything
        /// else in place. Does nothing when there is no current list view.
        /// </summary>
        public void ResetSorting()
        {
            if (CurrentListView == null)
            {
                return;
            }

            // The counter and BeginDataUpdate bracket the loop, so SortInfo changes made here are
            // not sent to the server and the data is updated once at EndDataUpdate.
            _initialSortingCounter++;
            BeginDataUpdate();

            try
            {
                foreach (var property in CurrentListView.Properties)
                {
                    // для вычисляемых свойств ничего и не будет, но зато будет для всех остальных
                    string propertyPath = property.IsCalculated ? property.Id : property.PropertyPathName;
                    // Uses the same naming scheme as CreateColumn: the path Owner.Name is looked
                    // up as _fOwner_Name. Properties without a matching column are skipped.
                    var column = FindColumnByName(GetColumnName(propertyPath));

                    if (column != null)
                    {
                        column.SortIndex = property.SortIndex;
                        column.SortOrder = property.SortOrder.ToColumnSortOrder();
                    }
                }
            }
            finally
            {
                EndDataUpdate();
                _initialSortingCounter--;
            }
        }

        public void ClearFilters()
        {
            // Removes both the filter criteria and the search panel text.
            FilterCriteria = null;
            View.SearchString = null;
        }

        /// <summary>
        /// Only table and tree views fit columns. For a card view both casts give null and nothing
        /// happens.
        /// </summary>
        public void BestFitColumns()
        {
            (View as TableView)?.BestFitColumns();
            (View as TreeListView)?.BestFitColumns();
        }

        /// <summary>
        /// Поиск колонки таблицы по имени.
        /// </summary>
        /// <param name="name">Имя колонки.</param>
        /// <returns>Найденная колонка. Если колонка не найдена - возвращается null</returns>
        public GridColumn FindColumnByName(string name)
        {
            // When the flat Columns collection has any column, the search stays there and bands
            // are not searched, even if the name is not found.
            if (Columns.Any())
            {
                return Columns.FirstOrDefault(c => c.Name == name);
            }

            if (!Bands.Any())
            {
                return null;
            }

            // Breadth-first over nested bands: top-level bands first, then their children,
            // returning the first column whose Name matches.
            var queue = new Queue<GridControlBand>(Bands);

            while (queue.Any())
            {
                var band = queue.Dequeue();
                var column = band.Columns.FirstOrDefault(c => c.Name == name);

                if (column != null)
                {
                    return column;
                }

                foreach (GridControlBand childBand in band.Bands)
                {
                    queue.Enqueue(childBand);
                }
            }

            return null;
        }

        /// <summary>
        /// Когда изменяется контекст данных.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnDataContextChanged(e);
        }

        /// <summary>
        /// Applies to a grid whose DetailPatternGrid is another grid and whose new context is an
        /// EntityViewModel. Its loading panel is bound to that model's
        /// DetailGridViewModel.IsLoading. The Binding has no explicit source, so it resolves
        /// against the grid's DataContext.
        /// </summary>
        protected virtual void OnDataContextChanged(DependencyPropertyChangedEventArgs e)
        {
            if (DetailPatternGrid != null && !Equals(DetailPatternGrid) && e.NewValue as EntityViewModel != null)
            {
                //при подгрузке будем показывать ожидание
                SetBinding(ShowLoadingPanelProperty, new Binding("DetailGridViewModel.IsLoading"));
            }
        }

        /// <summary>
        /// Подстановка номера записи в столбец.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            // Fills only the row-number column, and only when the grid reads a value.
            // ListSourceRowIndex is the row's position in the data source, so the first source
            // item shows 1 and each number stays with its record when the grid is sorted.
            if (e.Column.FieldName == NUMBER_COLUMN_NAME && e.IsGetData)
            {
                e.Value = e.ListSourceRowIndex + 1;
            }
        }

        /// <summary>
        /// При изменении свойства.
        /// </summary>
        /// <param name="e">Аргументы события.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base handler runs first so the grid has processed the new View before the
            // handlers move.
            base.OnPropertyChanged(e);

            // On each View replacement, the header-click handler moves to the new view before
            // GridViewChanged listeners learn of the change.
            if (e.Property == ViewProperty)
            {
                var oldView = e.OldValue as DataViewBase;

                if (oldView != null)
                {
                    oldView.ColumnHeaderClick -= ViewOnColumnHeaderClick;
                }

                var newView = e.NewValue as DataViewBase;

                if (newView != null)
                {
                    newView.ColumnHeaderClick += ViewOnColumnHeaderClick;
                }

                OnGridViewChanged(new GridViewChangedEventArgs(oldView, newView));
            }
        }

        /// <summary>
        /// Применение представления.
        /// </summary>
        private void ApplyListViewSettings()
        {
            // Proceeds only when EntityType and CurrentListView are both set, and only on a root
            // view or when this grid is its own DetailPatternGrid; all other grids return here
            // unchanged.
            if (EntityType == null ||
                CurrentListView == null ||
                (!View.IsRootView && !Equals(this, DetailPatternGrid)))
            {
                return;
            }

            var listView = CurrentListView;

            // установим требуемый тип представления перед тем, как читать сам вид
            // При перемещении столбцов устанавливается другой вид
            GridViewStyle = listView.ViewType;
            // Setting GridViewStyle runs ChangeView only when the value differs. This direct call
            // handles the case where the property already holds that style but View is of another
            // kind.
            ChangeView(listView.ViewType);
            // Cleared at once so later style changes are not skipped by the flag.
            _changeViewHandled = false;
            // Keeps sort values assigned while building columns from reaching the server, and
            // batches all data updates until the finally block.
            _initialSortingCounter++;
            BeginDataUpdate();

            try
            {
                // Filters and search text from the previous settings are dropped before the new
                // ones apply.
                ClearFilters();

                switch (listView.ViewType)
                {
                    case GridViewStyle.TableView:
                        // The cast holds because ChangeView has just made View match
                        // listView.ViewType.
                        ApplyTableView((TableView)View, listView);
                        break;

                    case GridViewStyle.TreeListView:
                        ApplyTreeView((TreeListView)View, listView);
                        break;

                    // Any other view type, card view included, throws here; the finally block
                    // still ends the data update and restores the counter.
                    default:
                        throw new InvalidOperationException(
                            $"Значение {listView.ViewType} перечисления {nameof(GridViewStyle)} " +
                            $"не поддерживается.");
                }

                // Stays null unless both bands and row numbers are used. The number column later
                // goes into this band when it exists.
                GridControlBand numberBand = null;

                // сгенерируем band-ы
                Bands.BeginUpdate();

                try
                {
                    // All existing bands are removed, so the band layout comes entirely from the
                    // settings.
                    Bands.Clear();

                    if (listView.Bands.Any())
                    {
                        if (listView.ShowRowNumbers)
                        {
                            // The number band takes visible position 0 and has the same width as
                            // the number column.
                            numberBand = new GridControlBand
                            {
                                Header = string.Empty,
                                VisibleIndex = 0,
                                AllowMoving = DefaultBoolean.False,
                                AllowResizing = DefaultBoolean.False,
                                Width = NUMBER_COLUMN_WIDTH,
                                FixedWidth = false
                            };

                            Bands.Add(numberBand);
                        }

                        // Builds the band tree one level at a time. It starts with bands that have
                        // no parent; each pass creates the current level and then collects the
                        // bands whose parent is in it. With A at the root, B under A and C under
                        // B, the passes handle [A], [B], [C] and stop on an empty list. A band
                        // whose ParentBandId matches no band is never reached and is not created.
                        var parentBands = listView.Bands
                            .Where(b => string.IsNullOrEmpty(b.ParentBandId))
                            .ToList();

                        bool isTopLevel = true;

                        while (parentBands.Any())
                        {
                            foreach (var parentBand in parentBands)
                            {
                                var band = CreateBand(parentBand);

                                // Only visible top-level bands move right by one, leaving position
                                // 0 to the number band; nested bands keep their indices.
                                if (isTopLevel && listView.ShowRowNumbers && band.Visible)
                                {
                                    band.VisibleIndex += 1;
                                }

                                // The parent was created in the previous pass and is found by its
                                // Name, which CreateBand sets to the settings Id.
                                if (!string.IsNullOrEmpty(parentBand.ParentBandId))
                                {
                                    FindBandByName(parentBand.ParentBandId).Bands.Add(band);
                                }
                                else
                                {
                                    Bands.Add(band);
                                }
                            }

                            if (isTopLevel)
                            {
                                isTopLevel = false;
                            }

                            // A copy is taken before clearing, because parentBands is reused to
                            // hold the next level.
                            var createdBands = parentBands.ToArray();
                            parentBands.Clear();

                            parentBands.AddRange(listView.Bands.Where(
                                b => createdBands.Any(pb => pb.Id == b.ParentBandId)));
                        }
                    }
                }
                finally
                {
                    Bands.EndUpdate();
                }

                ((DevExpress.Xpf.Core.ObservableCollectionCore<GridColumn>) Columns).BeginUpdate();

                RowIndexGridColumn numberColumn = null;

                try
                {
                    // Every flat column is removed, so the flat column set also comes entirely
                    // from the settings.
                    Columns.Clear();

                    if (listView.Properties.Any())
                    {
                        if (listView.ShowRowNumbers)
                        {
                            // An unbound integer column whose values come from
                            // OnCustomUnboundColumnData through its FieldName. Its Name is what
                            // GetColumnName gives for NUMBER_COLUMN_NAME. It cannot be filtered,
                            // moved, grouped or sorted.
                            numberColumn = new RowIndexGridColumn
                            {
                                Name = "_f__row_number__",
                                FieldName = NUMBER_COLUMN_NAME,
                                VisibleIndex = 0,
                                UnboundType = UnboundColumnType.Integer,
                                Header = Properties.Resources.DalritorWpfGid_NumberColumnHeader,
                                AllowColumnFiltering = DefaultBoolean.False,
                                AllowBestFit = DefaultBoolean.True,
                                AllowMoving = DefaultBoolean.False,
                                AllowGrouping = DefaultBoolean.False,
                                AllowSorting = DefaultBoolean.False,
                                Width = NUMBER_COLUMN_WIDTH,
                                FixedWidth = true
                            };

                            // Goes inside the number band when bands are used, otherwise into the
                            // flat columns.
                            if (numberBand != null)
                            {
                                numberBand.Columns.Add(numberColumn);
                            }
                            else
                            {
                                Columns.Add(numberColumn);
                            }
                        }

                        foreach (var property in listView.Properties)
                        {
                            var column = CreateColumn(property, listView);

                            // With row numbers on, each visible column moves right by one,
                            // including columns placed in bands; a property at VisibleIndex 0 ends
                            // up at 1, while hidden columns stay at -1.
                            if (listView.ShowRowNumbers && column.Visible)
                            {
                                column.VisibleIndex += 1;
                            }

                            // The parent band has to exist after the band pass above;
                            // FindBandByName returns null for an Id that matches no band.
                            if (!string.IsNullOrEmpty(property.ParentBandId))
                            {
                                FindBandByName(property.ParentBandId).Columns.Add(column);
                            }
                            else
                            {
                                Columns.Add(column);
                            }
                        }
                    }
                }
                finally
                {
                    ((DevExpress.Xpf.Core.ObservableCollectionCore<GridColumn>) Columns).EndUpdate();
                }

                // если видим, что в таблице уже находится при наличии колонки, то 
                // её счетчик воссоздавать не будем.
                if (numberColumn != null)
                {
                    // при любом изменении:
                    // при закреплении/снятии закрепления колонки перераспределяем счетчики
                    // при переносах колонок / сменах представлений с изменением места колонки 
                    // (из ТАБЛ в ИЕРАРХ) перераспределяем счетчики 
                    RefreshNumberColumn();
                }

                // Total and group summaries and format conditions are replaced rather than merged,
                // each converted from its settings collection.
                TotalSummary.Clear();
                TotalSummary.AddRange(DxGridListViewSettingsConverter.ConvertSummaries(listView.Summaries));

                GroupSummary.Clear();
                GroupSummary.AddRange(DxGridListViewSettingsConverter.ConvertSummaries(listView.GroupSummaries));

                // FormatConditions returns the collection of the current table or tree view.
                FormatConditions.Clear();
                FormatConditions.AddRange(DxGridListViewSettingsConverter.ConvertFormatConditions(listView.FormatConditions));
            }
            finally
            {
                // Ending the data update here applies all column, band and summary changes at
                // once, also when an exception was thrown above.
                EndDataUpdate();
                _initialSortingCounter--;
            }

            // The previous detail descriptor is dropped on every apply, even when the new settings
            // have no detail view.
            DetailDescriptor = null;

            if (listView.DetailView != null && DetailDescriptorTemplate != null)
            {
                // Loading is deferred to the dispatcher queue. If several applies queue loads
                // before any of them runs, the first one to run sets the descriptor and the rest
                // return at the check below.
                Dispatcher.BeginInvoke((Action) (() =>
                {
                    if (DetailDescriptor != null)
                    {
                        return;
                    }

                    // The template has to produce a ContentControl whose Content is a
                    // DetailDescriptorBase; anything else leaves the grid without a descriptor.
                    var contentControl = DetailDescriptorTemplate?.LoadContent() as System.Windows.Controls.ContentControl;
                    var detailDescriptor = contentControl?.Content as DetailDescriptorBase;

                    if (detailDescriptor == null)
                    {
                        return;
                    }

                    // The descriptor is taken out of the temporary ContentControl before the grid
                    // receives it, so that control no longer holds it as content.
                    contentControl.Content = null;
                    DetailDescriptor = detailDescriptor;

                }));
            }
        }

        /// <summary>
        /// Описание общих настроек грида.
        /// </summary>
        /// <param name="viewBase">Грид.</param>
        /// <param name="view">Описание схемы отображения грида.</param>
        private void ApplyBaseView(GridDataViewBase viewBase, ListView view)
        {
            // Settings shared by table and tree views, copied from the list view and converted to
            // DevExpress enums where needed.
            viewBase.AllowColumnMoving = view.AllowColumnMoving;
            viewBase.ShowColumnHeaders = view.ShowColumnHeaders;
            viewBase.AllowMoveColumnToDropArea = view.AllowMoveColumnToDropArea;
            viewBase.ShowTotalSummary = view.ShowTotalSummary;
            viewBase.ShowFixedTotalSummary = view.ShowFixedTotalSummary;
            viewBase.ShowFilterPanelMode = view.ShowFilterPanelMode.ToDxShowFilterPanelMode();
            viewBase.AllowColumnFiltering = view.AllowColumnFiltering;
            viewBase.AllowFilterEditor = view.AllowFilterEditor;

            viewBase.ShowSearchPanelMode = view.ShowSearchPanelMode.ToDxShowSearchPanelMode();
            viewBase.SearchPanelFindMode = view.SearchPanelFindMode.ToDxFindMode();
            viewBase.AllowSorting = view.AllowSorting;

            // Cell navigation is used when merging is on for the view or for any single property;
            // row navigation otherwise.
            if (view.AllowCellMerge || view.Properties.Any(p => p.AllowCellMerge))
            {
                viewBase.NavigationStyle = GridViewNavigationStyle.Cell;
            }
            else
            {
                viewBase.NavigationStyle = GridViewNavigationStyle.Row;
            }

            viewBase.WaitIndicatorType = WaitIndicatorType.Default;

            //по умолчанию запрещаем редактирование, если требуется, то разрешаем в приложении
            viewBase.AllowEditing = false;
        }

        /// <summary>
        /// Обработка параметров схемы отображения для таблицы.
        /// </summary>
        /// <param name="tableView">Таблица.</param>
        /// <param name="view">Описание схемы отображения таблицы.</param>
        private void ApplyTableView(TableView tableView, ListView view)
        {
            // Shared settings first, then the table-only ones.
            ApplyBaseView(tableView, view);
            
            tableView.AllowResizing = view.AllowResizing;
            tableView.AutoWidth = view.AutoWidth;
            tableView.AllowBestFit = view.AllowBestFit;
            tableView.BestFitArea = view.BestFitArea.ToDxBestFitArea();
            tableView.BestFitMode = view.BestFitMode.ToDxBestFitMode();
            tableView.AllowChangeColumnParent = view.AllowChangeColumnParent;
            tableView.AllowChangeBandParent = view.AllowChangeBandParent;
            tableView.AllowBandMoving = view.AllowBandMoving;
            tableView.AllowBandResizing = view.AllowBandResizing;
            tableView.ShowBandsPanel = view.ShowBandsPanel;
            tableView.ShowAutoFilterRow = view.ShowAutoFilterRow;
            tableView.AllowConditionalFormattingMenu = view.AllowConditionalFormattingMenu;
            tableView.AllowConditionalFormattingManager = view.AllowConditionalFormattingManager;
            tableView.ShowDataNavigator = view.ShowDataNavigator;
            // The row indicator is always shown, and best fit measures at most
            // BEST_FIT_MAX_ROW_COUNT rows, whatever the settings say.
            tableView.ShowIndicator = true;
            tableView.BestFitMaxRowCount = BEST_FIT_MAX_ROW_COUNT;
            tableView.ShowCheckBoxSelectorColumn = view.ShowCheckboxes;
            tableView.GroupSummaryDisplayMode = view.GroupSummaryDisplayMode.ToGroupSummaryDisplayMode();
            tableView.ShowGroupFooters = view.ShowGroupFooters;
            tableView.ShowGroupedColumns = view.ShowGroupedColumns;
            tableView.AllowPartialGrouping = view.AllowPartialGrouping;
            tableView.AllowGrouping = view.AllowGrouping;
            tableView.ShowGroupPanel = view.ShowGroupPanel;
            tableView.AllowFixedGroups = BooleanHelper.ToDxDefaultBoolean(view.AllowFixedGroups);
            tableView.AllowCellMerge = view.AllowCellMerge;
            // This assignment comes after the one taken from the settings, so group summaries end
            // up aligned by columns.
            tableView.GroupSummaryDisplayMode = GroupSummaryDisplayMode.AlignByColumns;
            tableView.ImmediateUpdateRowPosition = false;
            tableView.PrintAllDetails = DefaultBoolean.False;
        }

        /// <summary>
        /// Обработка параметров схемы отображения для иерархического списка.
        /// </summary>
        /// <param name="treeView">Иерархический список.</param>
        /// <param name="view">Описание схемы отображения списка.</param>
        private void ApplyTreeView(TreeListView treeView, ListView view)
        {
            // Shared settings first, then the tree-only ones; the tree repeats most of the table's
            // sizing and filtering options.
            ApplyBaseView(treeView, view);
            
            treeView.AllowResizing = view.AllowResizing;
            treeView.AutoWidth = view.AutoWidth;
            treeView.AllowBestFit = view.AllowBestFit;
            treeView.BestFitArea = view.BestFitArea.ToDxBestFitArea();
            treeView.BestFitMode = view.BestFitMode.ToDxBestFitMode();
            treeView.AllowChangeColumnParent = view.AllowChangeColumnParent;
            treeView.AllowChangeBandParent = view.AllowChangeBandParent;
            treeView.AllowBandMoving = view.AllowBandMoving;
            treeView.AllowBandResizing = view.AllowBandResizing;
            treeView.ShowBandsPanel = view.ShowBandsPanel;
            treeView.ShowAutoFilterRow = view.ShowAutoFilterRow;
            treeView.AllowConditionalFormattingMenu = view.AllowConditionalFormattingMenu;
            treeView.AllowConditionalFormattingManager = view.AllowConditionalFormattingManager;
            treeView.ShowDataNavigator = view.ShowDataNavigator;
            treeView.ShowIndicator = true;
            treeView.BestFitMaxRowCount = BEST_FIT_MAX_ROW_COUNT;
            treeView.ShowNodeImages = view.ShowNodeImages;
            // A numeric cast, so each settings value must have the same number as its
            // TreeListFilterMode counterpart.
            treeView.FilterMode = (TreeListFilterMode)view.FilterMode;
            treeView.ExpandNodesOnFiltering = view.ExpandNodesOnFiltering;
            treeView.ShowCheckboxes = view.ShowCheckboxes;

            // The tree is built from a flat list. Each row's Uid identifies it and ParentUid
            // points to its parent row. Node images come from the Image field, so the row data
            // must expose those names.
            treeView.TreeDerivationMode = TreeDerivationMode.Selfreference;
            treeView.KeyFieldName = "Uid";
            treeView.ParentFieldName = "ParentUid";
            treeView.ImageFieldName = "Image";
        }

        /// <summary>
        /// Создание группы столбцов.
        /// </summary>
        /// <param name="settingsBand">Описание группы столбцов таблицы.</param>
        private GridControlBand CreateBand(ListViewSettingsBand settingsBand)
        {
            // Visible exactly when VisibleIndex is zero or more. Name carries the settings Id, so
            // FindBandByName can find the band when it acts as a parent.
            var band = new GridControlBand
            {
                Name = settingsBand.Id,
                Visible = settingsBand.VisibleIndex > -1,
                VisibleIndex = settingsBand.VisibleIndex,
                AllowMoving = BooleanHelper.ToDxDefaultBoolean(settingsBand.AllowMoving),
                AllowResizing = BooleanHelper.ToDxDefaultBoolean(settingsBand.AllowResizing),
                MinWidth = settingsBand.MinWidth,
                Width = settingsBand.Width,
                Header = settingsBand.Header
            };

            // Places the band in its layout row through the attached GridRow property.
            band.SetValue(BandBase.GridRowProperty, settingsBand.GridRow);

            return band;
        }

        /// <summary>
        /// Создание столбца таблицы.
        /// </summary>
        /// <param name="property">Описание свойства отображаемой сущности.</param>
        /// <param name="listView">Описание схемы.</param>
        private GridColumn CreateColumn(
            ListViewSettingsProperty property,
            ListView listView)
        {
            // Calculated properties are keyed by Id, the others by their property path;
            // ResetSorting makes the same choice, so column names line up.
            string propertyPath = property.IsCalculated ? property.Id : property.PropertyPathName;

            // Indexer path: a key such as Owner.Name binds as [Owner.Name] and is passed whole to
            // the row's indexer instead of being walked as nested properties.
            var valueBinding = new Binding
            {
                Path = new PropertyPath($"[{propertyPath}]"),
                Mode = BindingMode.TwoWay
            };

            var columnName = propertyPath;
            var columnType = property.GetPropertyType();
            var propertyInfo = property.PropertyInfo?.GetFinalPropertyInfo();

            // Reference-type and enum properties sort by display text. Everything else, including
            // properties without property info, sorts by value.
            var sortMode = propertyInfo != null &&
                           (propertyInfo.PropertyType.IsReferenceType ||
                            propertyInfo.PropertyType.SystemType.IsEnum)
                ? DevExpress.XtraGrid.ColumnSortMode.DisplayText
                : DevExpress.XtraGrid.ColumnSortMode.Value;

            var allowGrouping = property.AllowGrouping.ToDxDefaultBoolean();

            // A Default per-property flag falls back to the list view's flag; for example, Default
            // with list-view AllowGrouping true gives True.
            if (allowGrouping == DefaultBoolean.Default)
            {
                allowGrouping = listView.AllowGrouping ? DefaultBoolean.True : DefaultBoolean.False;
            }

            // Sorting falls back the same way, so a column left at Default follows the list view's
            // AllowSorting.
            var allowSorting = property.AllowSorting.ToDxDefaultBoolean();

            if (allowSorting == DefaultBoolean.Default)
            {
                allowSorting = listView.AllowSorting ? DefaultBoolean.True : DefaultBoolean.False;
            }

            // Visible exactly when VisibleIndex is zero or more. Sort, group and filter values
            // come from the property settings, with sorting and grouping permissions resolved
            // above.
            var column = new DalritorGridColumn
            {
                Name = GetColumnName(columnName),
                FieldName = columnName,
                Binding = valueBinding,
                Header = property.Header,
                Visible = property.VisibleIndex > -1,
                VisibleIndex = property.VisibleIndex,
                AllowMoving = property.AllowMoving.ToDxDefaultBoolean(),
                AllowResizing = property.AllowResizing.ToDxDefaultBoolean(),
                FixedWidth = property.FixedWidth,
                MinWidth = property.MinWidth,
                Width = property.Width,
                Fixed = property.Fixed.ToFixedStyle(),

                AllowBestFit = property.AllowBestFit.ToDxDefaultBoolean(),
                BestFitArea = property.BestFitArea.ToDxBestFitArea(),
                BestFitMode = property.BestFitMode.ToDxBestFitMode(),

                GroupIndex = property.GroupIndex,
                AllowGrouping = allowGrouping,
                GroupInterval = property.GroupInterval.ToDxColumnGroupInterval(),

                AllowColumnFiltering = property.AllowColumnFiltering.ToDxDefaultBoolean(),
                AllowAutoFilter = property.AllowAutoFilter,
                ImmediateUpdateAutoFilter = property.ImmediateUpdateAutoFilter,
                AutoFilterCondition = property.AutoFilterCondition.ToDxAutoFilterCondition(),
                FilterPopupMode = property.FilterPopupMode.ToDxFilterPopupMode(),
                ImmediateUpdateColumnFilter = property.ImmediateUpdateColumnFilter,

                AllowSorting = allowSorting,
                SortOrder = property.SortOrder.ToColumnSortOrder(),
                SortIndex = property.SortIndex,
                SortMode = sortMode,

                AllowCellMerge = property.AllowCellMerge
            };

            // Places the column in its layout row within a band.
            column.SetValue(BandBase.GridRowProperty, property.GridRow);

            // Only the first matching type gets a converter or editor settings; the checks run in
            // this order. Boolean values are shown through a yes/no converter.
            if (columnType.IsBooleanType())
            {
                valueBinding.Converter = new BooleanToYesNoConverter();
            }
            else if (columnType.IsDateTimeType())
            {
                // Short date pattern when the property hides the time, general date and time
                // otherwise, including when property info is missing.
                if (propertyInfo != null && !propertyInfo.GetShowDateTime())
                {
                    column.EditSettings = new TextEditSettings { DisplayFormat = "d" };
                }
                else
                {
                    column.EditSettings = new TextEditSettings { DisplayFormat = "G" };
                }
            }
            else if (columnType.IsIconType())
            {
                // Icons are drawn at most 16 pixels wide and converted to an image source for
                // display.
                var imageEditSettings = new ImageEditSettings { MaxWidth = 16 };
                column.EditSettings = imageEditSettings;

                valueBinding.Converter = new EntityIconToImageSourceConverter();
            }
            else if (columnType.IsTextType())
            {
                // Text-type values are shown after conversion from RTF to plain text.
                valueBinding.Converter = new RtfToTextConverter();
            }
            else if (propertyInfo != null && propertyInfo.PropertyType.Name == "ListItemType")
            {
                // List item values are compared by type name; the converter gets the property's
                // separator and maximum item length.
                valueBinding.Converter = new Dalritor.Wpf.Controls.Converters.ListItemTypeValueConterter(
                    propertyInfo.GetListItemSeparator(),
                    propertyInfo.GetMaxItemLength());
            }
            else if (columnType.IsColorType())
            {
                // Colours get a popup colour editor and are converted between ARGB and WPF
                // colours.
                column.EditSettings = new PopupColorEditSettings();
                valueBinding.Converter = new ArgbColorToWpfColorConverter();
            }
            else if (columnType.IsFileType())
            {
                valueBinding.Converter = new EditorForm.EditorFormPropertyControls.FileConverter();
                // File values are bound one-way, so nothing is written back through the file
                // converter.
                valueBinding.Mode = BindingMode.OneWay;
            }

            return column;
        }

        private string GetColumnName(string fieldName)
        {
            // Prefixes _f and replaces dots with underscores: Owner.Name gives _fOwner_Name and
            // __row_number__ gives _f__row_number__.
            return "_f" + fieldName.Replace(".", "_");
        }

        /// <summary>
        /// Перераспределить закрепление счетчика и обновление его позиции в таблице. 
        /// Функция транслируется также в дочернюю таблицу, хоть она и является абстрактной.
        /// </summary>
        internal void RefreshNumberColumn()
        {
            // Recomputes Fixed and VisibleIndex of the row-number column from the other visible
            // flat columns. Does nothing when there is no number column or when it sits in a band.
            var numberColumn = NumberColumn;

            if (numberColumn != null
                && numberColumn.ParentBand == null) // если колонка размещена в какой-либо группе, то невозможно расчитать положения
            {
                // Only visible flat columns other than the number column are considered.
                var columns = Columns
                    .Where(c => c.VisibleIndex > -1 && c.Visible && c != numberColumn)
                    .ToArray();

                // столбец закрепленный надо переместить на место самого первого закрепленного
                // если закрепленных столбцов нет, то проводим обычное перемещение на нулевую позицию
                numberColumn.Fixed = columns.Any(c => c.Fixed == FixedStyle.Left)
                    ? FixedStyle.Left
                    : FixedStyle.None;

                // Position 0 applies unless a table view shows grouped columns.
                int visibleIndex = 0;

                var mainView = View as TableView;
                if (mainView != null && mainView.ShowGroupedColumns)
                {
                    // Counts grouped columns among the visible ones. An unfixed number column goes
                    // after all of them: with two grouped columns it gets index 2. A left-fixed
                    // number column goes after the left-fixed grouped ones, or stays at 0 if none
                    // of them are left-fixed.
                    var groups = columns
                        .Where(c => c.GroupIndex > -1 && c.IsGrouped && c != numberColumn)
                        .ToArray();

                    if (groups.Any())
                    {
                        if (numberColumn.Fixed == FixedStyle.None)
                        {
                            visibleIndex = groups.Length;
                        }
                        else
                        {
                            var leftGroups = groups
                                .Where(c => c.Fixed == FixedStyle.Left)
                                .ToArray();

                            if (leftGroups.Any())
                            {
                                visibleIndex = leftGroups.Length;
                            }
                        }
                    }
                }

                numberColumn.VisibleIndex = visibleIndex;
            }
        }

        /// <summary>
        /// Null for a card view, since only table and tree views are checked.
        /// </summary>
        protected FormatConditionCollection FormatConditions
        {
            get
            {
                var tableView = View as TableView;
                if (tableView != null)
                {
                    return tableView.FormatConditions;
                }

                var treeListView = View as TreeListView;
                return treeListView?.FormatConditions;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Ctrl+F opens the search panel only with the left Ctrl key and only when the search
            // panel mode is Default. Marking the event handled keeps the keystroke from being
            // processed further.
            if (e.Key == Key.F && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) && View.ShowSearchPanelMode == ShowSearchPanelMode.Default)
            {
                View.ShowSearchPanel(true);
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Поиск группы столбцов по имени.
        /// </summary>
        /// <param name="name">Имя группы.</param>
        /// <returns>Найденная группа. Если группа не найдена - возвращается null</returns>
        protected GridControlBand FindBandByName(string name)
        {
            // Breadth-first over nested bands, comparing against Name, which CreateBand sets from
            // the settings Id. Returns the first match, or null when there are no bands or nothing
            // matches.
            if (!Bands.Any())
            {
                return null;
            }

            var queue = new Queue<GridControlBand>(Bands);

            while (queue.Any())
            {
                var band = queue.Dequeue();

                if (band.Name == name)
                {
                    return band;
                }

                foreach (GridControlBand childBand in band.Bands)
                {
                    queue.Enqueue(childBand);
                }
            }

            return null;
        }
    }
}
