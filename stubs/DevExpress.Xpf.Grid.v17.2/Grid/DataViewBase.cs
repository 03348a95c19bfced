// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.DataViewBase. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The base of the views of a data control: how rows are shown, searched and edited. It keeps the
    /// focused row (in step with the control's CurrentItem) and raises the view events; it draws
    /// nothing of its own.
    /// </summary>
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty =
            DependencyProperty.Register(nameof(FocusedRowHandle), typeof(int), typeof(DataViewBase),
                new FrameworkPropertyMetadata(DataControlBase.InvalidRowHandle, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFocusedRowHandleChanged));

        public static readonly DependencyProperty SearchStringProperty =
            DependencyProperty.Register(nameof(SearchString), typeof(string), typeof(DataViewBase), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowSearchPanelModeProperty =
            DependencyProperty.Register(nameof(ShowSearchPanelMode), typeof(ShowSearchPanelMode), typeof(DataViewBase), new PropertyMetadata(ShowSearchPanelMode.Default));

        public static readonly DependencyProperty SearchPanelFindModeProperty =
            DependencyProperty.Register(nameof(SearchPanelFindMode), typeof(FindMode), typeof(DataViewBase), new PropertyMetadata(FindMode.Default));

        public static readonly DependencyProperty SearchPanelCriteriaOperatorTypeProperty =
            DependencyProperty.Register(nameof(SearchPanelCriteriaOperatorType), typeof(CriteriaOperatorType), typeof(DataViewBase), new PropertyMetadata(CriteriaOperatorType.Or));

        public static readonly DependencyProperty SearchPanelFindFilterProperty =
            DependencyProperty.Register(nameof(SearchPanelFindFilter), typeof(FilterCondition), typeof(DataViewBase), new PropertyMetadata(FilterCondition.Default));

        public static readonly DependencyProperty SearchPanelHighlightResultsProperty =
            DependencyProperty.Register(nameof(SearchPanelHighlightResults), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowSearchPanelCloseButtonProperty =
            DependencyProperty.Register(nameof(ShowSearchPanelCloseButton), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowSearchPanelFindButtonProperty =
            DependencyProperty.Register(nameof(ShowSearchPanelFindButton), typeof(bool), typeof(DataViewBase));

        public static readonly DependencyProperty ShowSearchPanelMRUButtonProperty =
            DependencyProperty.Register(nameof(ShowSearchPanelMRUButton), typeof(bool), typeof(DataViewBase));

        public static readonly DependencyProperty ShowFilterPanelModeProperty =
            DependencyProperty.Register(nameof(ShowFilterPanelMode), typeof(ShowFilterPanelMode), typeof(DataViewBase), new PropertyMetadata(ShowFilterPanelMode.Default));

        public static readonly DependencyProperty AllowSortingProperty =
            DependencyProperty.Register(nameof(AllowSorting), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowColumnFilteringProperty =
            DependencyProperty.Register(nameof(AllowColumnFiltering), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowFilterEditorProperty =
            DependencyProperty.Register(nameof(AllowFilterEditor), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowColumnMovingProperty =
            DependencyProperty.Register(nameof(AllowColumnMoving), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowColumnHeadersProperty =
            DependencyProperty.Register(nameof(ShowColumnHeaders), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowTotalSummaryProperty =
            DependencyProperty.Register(nameof(ShowTotalSummary), typeof(bool), typeof(DataViewBase));

        public static readonly DependencyProperty ShowFixedTotalSummaryProperty =
            DependencyProperty.Register(nameof(ShowFixedTotalSummary), typeof(bool), typeof(DataViewBase));

        public static readonly DependencyProperty AllowMoveColumnToDropAreaProperty =
            DependencyProperty.Register(nameof(AllowMoveColumnToDropArea), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty NavigationStyleProperty =
            DependencyProperty.Register(nameof(NavigationStyle), typeof(GridViewNavigationStyle), typeof(DataViewBase), new PropertyMetadata(GridViewNavigationStyle.Cell));

        public static readonly DependencyProperty WaitIndicatorTypeProperty =
            DependencyProperty.Register(nameof(WaitIndicatorType), typeof(WaitIndicatorType), typeof(DataViewBase), new PropertyMetadata(WaitIndicatorType.Default));

        public static readonly DependencyProperty ShowGridMenuProperty =
            DependencyProperty.Register(nameof(ShowGridMenu), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty EnableColumnMenuProperty =
            DependencyProperty.Register(nameof(EnableColumnMenu), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty IsColumnChooserVisibleProperty =
            DependencyProperty.Register(nameof(IsColumnChooserVisible), typeof(bool), typeof(DataViewBase));

        public static readonly RoutedEvent ShowGridMenuEvent =
            EventManager.RegisterRoutedEvent(nameof(ShowGridMenu), RoutingStrategy.Direct, typeof(GridMenuEventHandler), typeof(DataViewBase));

        public static readonly RoutedEvent ColumnHeaderClickEvent =
            EventManager.RegisterRoutedEvent(nameof(ColumnHeaderClick), RoutingStrategy.Direct, typeof(ColumnHeaderClickEventHandler), typeof(DataViewBase));

        public static readonly RoutedEvent FocusedViewChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(FocusedViewChanged), RoutingStrategy.Direct, typeof(FocusedViewChangedEventHandler), typeof(DataViewBase));

        private bool _syncing;

        public int FocusedRowHandle
        {
            get { return (int)GetValue(FocusedRowHandleProperty); }
            set { SetValue(FocusedRowHandleProperty, value); }
        }

        public string SearchString
        {
            get { return (string)GetValue(SearchStringProperty); }
            set { SetValue(SearchStringProperty, value); }
        }

        public ShowSearchPanelMode ShowSearchPanelMode
        {
            get { return (ShowSearchPanelMode)GetValue(ShowSearchPanelModeProperty); }
            set { SetValue(ShowSearchPanelModeProperty, value); }
        }

        public FindMode SearchPanelFindMode
        {
            get { return (FindMode)GetValue(SearchPanelFindModeProperty); }
            set { SetValue(SearchPanelFindModeProperty, value); }
        }

        public CriteriaOperatorType SearchPanelCriteriaOperatorType
        {
            get { return (CriteriaOperatorType)GetValue(SearchPanelCriteriaOperatorTypeProperty); }
            set { SetValue(SearchPanelCriteriaOperatorTypeProperty, value); }
        }

        public FilterCondition SearchPanelFindFilter
        {
            get { return (FilterCondition)GetValue(SearchPanelFindFilterProperty); }
            set { SetValue(SearchPanelFindFilterProperty, value); }
        }

        public bool SearchPanelHighlightResults
        {
            get { return (bool)GetValue(SearchPanelHighlightResultsProperty); }
            set { SetValue(SearchPanelHighlightResultsProperty, value); }
        }

        public bool ShowSearchPanelCloseButton
        {
            get { return (bool)GetValue(ShowSearchPanelCloseButtonProperty); }
            set { SetValue(ShowSearchPanelCloseButtonProperty, value); }
        }

        public bool ShowSearchPanelFindButton
        {
            get { return (bool)GetValue(ShowSearchPanelFindButtonProperty); }
            set { SetValue(ShowSearchPanelFindButtonProperty, value); }
        }

        public bool ShowSearchPanelMRUButton
        {
            get { return (bool)GetValue(ShowSearchPanelMRUButtonProperty); }
            set { SetValue(ShowSearchPanelMRUButtonProperty, value); }
        }

        public ShowFilterPanelMode ShowFilterPanelMode
        {
            get { return (ShowFilterPanelMode)GetValue(ShowFilterPanelModeProperty); }
            set { SetValue(ShowFilterPanelModeProperty, value); }
        }

        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        public bool AllowColumnFiltering
        {
            get { return (bool)GetValue(AllowColumnFilteringProperty); }
            set { SetValue(AllowColumnFilteringProperty, value); }
        }

        public bool AllowFilterEditor
        {
            get { return (bool)GetValue(AllowFilterEditorProperty); }
            set { SetValue(AllowFilterEditorProperty, value); }
        }

        public bool AllowEditing
        {
            get { return (bool)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        public bool AllowColumnMoving
        {
            get { return (bool)GetValue(AllowColumnMovingProperty); }
            set { SetValue(AllowColumnMovingProperty, value); }
        }

        public bool ShowColumnHeaders
        {
            get { return (bool)GetValue(ShowColumnHeadersProperty); }
            set { SetValue(ShowColumnHeadersProperty, value); }
        }

        public bool ShowTotalSummary
        {
            get { return (bool)GetValue(ShowTotalSummaryProperty); }
            set { SetValue(ShowTotalSummaryProperty, value); }
        }

        public bool ShowFixedTotalSummary
        {
            get { return (bool)GetValue(ShowFixedTotalSummaryProperty); }
            set { SetValue(ShowFixedTotalSummaryProperty, value); }
        }

        public bool AllowMoveColumnToDropArea
        {
            get { return (bool)GetValue(AllowMoveColumnToDropAreaProperty); }
            set { SetValue(AllowMoveColumnToDropAreaProperty, value); }
        }

        public GridViewNavigationStyle NavigationStyle
        {
            get { return (GridViewNavigationStyle)GetValue(NavigationStyleProperty); }
            set { SetValue(NavigationStyleProperty, value); }
        }

        public WaitIndicatorType WaitIndicatorType
        {
            get { return (WaitIndicatorType)GetValue(WaitIndicatorTypeProperty); }
            set { SetValue(WaitIndicatorTypeProperty, value); }
        }

        public bool EnableColumnMenu
        {
            get { return (bool)GetValue(EnableColumnMenuProperty); }
            set { SetValue(EnableColumnMenuProperty, value); }
        }

        public bool IsColumnChooserVisible
        {
            get { return (bool)GetValue(IsColumnChooserVisibleProperty); }
            set { SetValue(IsColumnChooserVisibleProperty, value); }
        }

        /// <summary>The data control of this view.</summary>
        public DataControlBase DataControl { get; internal set; }

        /// <summary>True for the view of a master grid, false for the views of detail grids.</summary>
        public bool IsRootView
        {
            get { return DataControl == null || !(DataControl.Parent is DetailDescriptorBase); }
        }

        /// <summary>Raised before a grid menu opens; handlers may change its items.</summary>
        public event GridMenuEventHandler ShowGridMenu
        {
            add { AddHandler(ShowGridMenuEvent, value); }
            remove { RemoveHandler(ShowGridMenuEvent, value); }
        }

        public event ColumnHeaderClickEventHandler ColumnHeaderClick
        {
            add { AddHandler(ColumnHeaderClickEvent, value); }
            remove { RemoveHandler(ColumnHeaderClickEvent, value); }
        }

        public event FocusedViewChangedEventHandler FocusedViewChanged
        {
            add { AddHandler(FocusedViewChangedEvent, value); }
            remove { RemoveHandler(FocusedViewChangedEvent, value); }
        }

        public event RowDoubleClickEventHandler RowDoubleClick;

        public event ShowingEditorEventHandler ShowingEditor;

        public event EditorEventHandler HiddenEditor;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CellValueChangingEventHandler CellValueChanging;

        public event CustomRowAppearanceEventHandler CustomRowAppearance;

        /// <summary>
        /// Here the moveFocusInSearchPanel argument is ignored and no panel is shown. Unless
        /// ShowSearchPanelMode is Never, the only effect is that a null SearchString becomes an
        /// empty one. In DevExpress this call shows the search panel and can move the keyboard
        /// focus into it.
        /// </summary>
        public void ShowSearchPanel(bool moveFocusInSearchPanel)
        {
            if (ShowSearchPanelMode == ShowSearchPanelMode.Never)
            {
                return;
            }

            SearchString = SearchString ?? string.Empty;
        }

        /// <summary>
        /// In this stub only IsColumnChooserVisible changes and no Column Chooser window opens,
        /// unlike DevExpress, where this call shows the chooser.
        /// </summary>
        public void ShowColumnChooser()
        {
            IsColumnChooserVisible = true;
        }

        public void HideColumnChooser()
        {
            IsColumnChooserVisible = false;
        }

        /// <summary>Ends the editing of the focused cell (no editor is shown here) and raises HiddenEditor.</summary>
        public void CloseEditor()
        {
            // In this stub HiddenEditor fires whenever there is a current column, even if no
            // editor was shown, and nothing is posted. In DevExpress, CloseEditor ends an active
            // in-place editor, and HiddenEditor follows only an editor that was actually open.
            var control = DataControl;

            if (control == null || control.CurrentColumn == null)
            {
                return;
            }

            HiddenEditor?.Invoke(this, new EditorEventArgs(FocusedRowHandle, control.CurrentColumn, control.GetCellValue(FocusedRowHandle, control.CurrentColumn)));
        }

        /// <summary>Raises ShowingEditor for the focused cell; true when no handler cancelled it.</summary>
        public bool RaiseShowingEditor()
        {
            var control = DataControl;

            if (control == null || control.CurrentColumn == null)
            {
                return false;
            }

            var e = new ShowingEditorEventArgs(FocusedRowHandle, control.CurrentColumn, control.GetCellValue(FocusedRowHandle, control.CurrentColumn), control.GetRow(FocusedRowHandle));
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>Asks the CustomRowAppearance handlers for the look of a row; gives their Result, or the conditional value when none handled it.</summary>
        public object RaiseCustomRowAppearance(int rowHandle, object conditionalValue)
        {
            var e = new CustomRowAppearanceEventArgs(rowHandle, DataControl?.GetRow(rowHandle), conditionalValue);
            CustomRowAppearance?.Invoke(this, e);
            return e.Handled ? e.Result : conditionalValue;
        }

        /// <summary>Moves the focus to the next row.</summary>
        public void MoveNextCell()
        {
            // In DevExpress, MoveNextCell moves the focus to the next cell of the focused row.
            // This stub moves to the next visible row instead and leaves the current column
            // unchanged.
            MoveNextRow();
        }

        public void MoveNextRow()
        {
            var control = DataControl;

            if (control == null)
            {
                return;
            }

            var index = control.GetRowVisibleIndexByHandle(FocusedRowHandle);

            if (index + 1 < control.VisibleRowCount)
            {
                FocusedRowHandle = control.GetRowHandleByVisibleIndex(index + 1);
            }
        }

        public void MovePrevCell()
        {
            // In DevExpress, MovePrevCell moves the focus to the previous cell. This stub moves to
            // the previous visible row instead and leaves the current column unchanged.
            MovePrevRow();
        }

        /// <summary>The visible columns of the view's control, in their visible order.</summary>
        public System.Collections.Generic.IList<ColumnBase> VisibleColumns
        {
            get
            {
                var control = DataControl;
                return control == null
                    ? new System.Collections.Generic.List<ColumnBase>()
                    : control.DataColumns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            }
        }

        /// <summary>The element that scrolls the rows; none here, as no rows are drawn.</summary>
        public ScrollContentPresenter ScrollContentPresenter
        {
            // This stub always gives null, so callers get no element to scroll or measure. In
            // DevExpress this gives the presenter that hosts the view's rows once its template is
            // applied.
            get { return null; }
        }

        /// <summary>What is at the element: the row whose data it shows (no cells are drawn, so the element's DataContext tells the row).</summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            // Only the element's own DataContext is used, and the column in the result is always
            // null. DevExpress's CalcHitInfo works out the hit from the view's own elements and
            // also reports the column and the kind of area hit.
            var row = (element as FrameworkElement)?.DataContext;
            return new TableViewHitInfo(FindRowHandle(row), null);
        }

        public void MovePrevRow()
        {
            var control = DataControl;

            if (control == null)
            {
                return;
            }

            var index = control.GetRowVisibleIndexByHandle(FocusedRowHandle);

            if (index > 0)
            {
                FocusedRowHandle = control.GetRowHandleByVisibleIndex(index - 1);
            }
        }

        /// <summary>The handle of the row under the mouse, or InvalidRowHandle.</summary>
        public int GetRowHandleByMouseEventArgs(MouseEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            var row = element?.DataContext;
            return FindRowHandle(row);
        }

        /// <summary>The column under the mouse (a column header or cell carrying it as DataContext), or null.</summary>
        public ColumnBase GetColumnByMouseEventArgs(MouseEventArgs e)
        {
            for (var current = e.OriginalSource as DependencyObject; current != null; current = System.Windows.Media.VisualTreeHelper.GetParent(current))
            {
                var column = (current as FrameworkElement)?.DataContext as ColumnBase;

                if (column != null)
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>Raises RowDoubleClick for the row.</summary>
        public void RaiseRowDoubleClick(int rowHandle, ColumnBase column, MouseButton changedButton)
        {
            RowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs(this, rowHandle, column, changedButton));
        }

        /// <summary>Sets a cell value and raises CellValueChanging and CellValueChanged.</summary>
        public void SetCellValue(int rowHandle, ColumnBase column, object value)
        {
            var control = DataControl;

            if (control == null)
            {
                return;
            }

            var oldValue = control.GetCellValue(rowHandle, column);
            var row = control.GetRow(rowHandle);
            CellValueChanging?.Invoke(this, new CellValueChangingEventArgs(rowHandle, column, value, oldValue, row));
            control.SetCellValue(rowHandle, column.FieldName, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value, oldValue, row));
        }

        /// <summary>Raises ShowGridMenu for a cell menu of the row and gives back the items the handlers left.</summary>
        public GridMenuEventArgs RaiseShowGridMenu(int rowHandle, ColumnBase column)
        {
            var row = DataControl?.GetRow(rowHandle);
            var e = new GridMenuEventArgs(new GridCellMenuInfo(this, new RowData(rowHandle, row), column)) { RoutedEvent = ShowGridMenuEvent, Source = this };
            RaiseEvent(e);
            return e;
        }

        /// <summary>Raises ColumnHeaderClick; unless a handler forbids it, the click sorts by the column.</summary>
        public void RaiseColumnHeaderClick(ColumnBase column)
        {
            var e = new ColumnHeaderClickEventArgs(column) { RoutedEvent = ColumnHeaderClickEvent, Source = this };
            RaiseEvent(e);

            if (e.AllowSorting && column.ActualAllowSorting)
            {
                column.SortOrder = column.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;

                if (column.SortIndex < 0)
                {
                    column.SortIndex = 0;
                }
            }
        }

        protected internal virtual void OnDataChanged()
        {
            SyncFocusedRow();
        }

        /// <summary>Puts the focus on the row of the control's current item.</summary>
        protected internal void SyncFocusedRow()
        {
            if (_syncing || DataControl == null)
            {
                return;
            }

            _syncing = true;

            try
            {
                FocusedRowHandle = FindRowHandle(DataControl.CurrentItem);
            }
            finally
            {
                _syncing = false;
            }
        }

        protected int FindRowHandle(object row)
        {
            var control = DataControl;

            if (control == null || row == null)
            {
                return DataControlBase.InvalidRowHandle;
            }

            var index = control.SourceItems.IndexOf(row);
            return index < 0 ? DataControlBase.InvalidRowHandle : control.GetRowHandleByListIndex(index);
        }

        private static void OnFocusedRowHandleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (DataViewBase)d;

            if (view._syncing || view.DataControl == null)
            {
                return;
            }

            view._syncing = true;

            try
            {
                view.DataControl.CurrentItem = view.DataControl.GetRow((int)e.NewValue);
            }
            finally
            {
                view._syncing = false;
            }
        }
    }
}
