/*
 * Builds and drives a banded DevExpress grid of flights from the view model's grid structure. A
 * new view model, or a change to its GridStructure property, rebuilds every band and column. The
 * grid then groups rows by GroupName, focuses the first flight of the "2_Present" group and opens
 * an editor in the first visible column. Field columns are unbound: each cell reads and writes a
 * flight's CertificateFields entry at the index held in the column's FieldName, and totals come
 * from the view model. Tab at the last cell or Ctrl+N adds a flight, and change-tracking and
 * refresh members forward to the view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Controls.Helpers;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    /// <summary>
    /// Interaction logic for CertificateEditorForm.xaml
    /// </summary>
    public partial class CertificateEditorForm : UserControl, IChangeableRibbonControl
    {
        public CertificateEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF can raise Loaded again when the control re-enters the visual tree, so this flag
        /// limits the ShowAllColumns reset to the first load.
        /// </summary>
        private bool _firstLoaded;
        private void CertificateEditorForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!_firstLoaded)
            {
                ViewModel.ShowAllColumns = false;
                _firstLoaded = true;
            }
        }

        /// <summary>
        /// Null when DataContext is unset or of another type.
        /// </summary>
        public CertificateEditorViewModel ViewModel
        {
            get { return DataContext as CertificateEditorViewModel; }
        }

        private void CertificateEditorForm_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var old = e.OldValue as CertificateEditorViewModel;
            var @new = e.NewValue as CertificateEditorViewModel;

            // Unsubscribing keeps a replaced view model from triggering rebuilds of this grid.
            if (old != null)
            {
                old.PropertyChanged -= ViewModel_PropertyChanged;
            }

            if (@new != null)
            {
                @new.PropertyChanged += ViewModel_PropertyChanged;
                // The new view model may already carry a GridStructure with no change event to
                // follow, so the grid is built at once.
                RebuildGridStructure();
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewModel.GridStructure))
            {
                return;
            }

            RebuildGridStructure();
        }

        /// <summary>
        /// Runs after a new view model is set and on each GridStructure change. When GridStructure
        /// is null, bands and summaries stay as they were, but the grouping, focus and editor steps
        /// below still run.
        /// </summary>
        private void RebuildGridStructure()
        {
            var bands = ViewModel.GridStructure;
            if (bands != null)
            {
                var mainView = ((TableView) MainGridControl.View);
                // With AutoWidth off, columns keep their own widths and the grid scrolls
                // horizontally instead of squeezing them to fit.
                mainView.AutoWidth = false;
                // BeginDataUpdate and EndDataUpdate, below, batch the clearing and rebuilding so
                // the grid refreshes once rather than after every change.
                MainGridControl.BeginDataUpdate();
                // Clearing ColumnsSource and ColumnGeneratorStyle stops columns coming from a
                // source, so the grid holds only the bands and columns added below.
                MainGridControl.ColumnsSource = null;
                MainGridControl.ColumnGeneratorStyle = null;
                MainGridControl.Columns.Clear();
                MainGridControl.Bands.Clear();
                // Pinned to the left, this band keeps the flight start column in view while the
                // field bands scroll.
                GridControlBand fixedBand = new GridControlBand
                {
                    Fixed = FixedStyle.Left
                };
                MainGridControl.Bands.Add(fixedBand);
                fixedBand.Columns.Add(new GridColumn()
                {
                    CellTemplate = (DataTemplate)Resources["FlightInfoCellTemplate"],
                    Header = "Начало рейса",
                    FieldName = nameof(FlightViewModel.StartDateTime),
                    UnboundType = UnboundColumnType.Bound,
                    Visible = true,
                    AllowBestFit = DefaultBoolean.True,
                    Width = 190
                });

                // Each top-level band view model becomes a band tree through CreateBand, placed in
                // VisibleIndex order.
                MainGridControl.Bands.AddRange(bands.Select(CreateBand).OrderBy(c => c.VisibleIndex));

                // A hidden band keeps the GroupName column in the grid so the grouping step below
                // can find it without showing it.
                var hiddenBand = new GridControlBand
                {
                    Visible = false
                };
                MainGridControl.Bands.Add(hiddenBand);
                hiddenBand.Columns.Add(new GridColumn()
                {
                    CellTemplate = (DataTemplate)Resources["GroupNameCellTemplate"],
                    Header = "Группа",
                    FieldName = nameof(FlightViewModel.GroupName),
                    UnboundType = UnboundColumnType.Bound,
                    AllowEditing = DefaultBoolean.False,
                    Visible = true
                });

                // The field columns get their totals (see GridControl_OnCustomSummary).
                MainGridControl.TotalSummary.Clear();
                foreach (var summary in ViewModel.Summaries)
                {
                    // Only items whose FieldName parses as an integer get a value from
                    // GridControl_OnCustomSummary; that handler leaves other items as they are.
                    MainGridControl.TotalSummary.Add(new GridSummaryItem { FieldName = summary.FieldName, SummaryType = summary.Type });
                }

                MainGridControl.EndDataUpdate();
            }

            // Grouping depends on the GroupName column being present, which holds once a rebuild
            // has run.
            if (MainGridControl.Columns.Any(c => c.FieldName == nameof(FlightViewModel.GroupName)))
            {
                MainGridControl.GroupBy(nameof(FlightViewModel.GroupName));
            }
            // Focus goes to the first flight in the "2_Present" group.
            var groupRowHandle = GetPresentGroupHandle();
            var childRowHandle = MainGridControl.GetChildRowHandle(groupRowHandle, 0);
            MainGridControl.View.FocusedRowHandle = childRowHandle;
            StartEditFirstCell();
            ViewModel.ShowAllColumns = false;
        }

        /// <summary>
        /// Builds a band and, recursively, its child bands and columns, each list sorted by
        /// VisibleIndex. The band view model becomes the DataContext, so the two-way bindings send
        /// user hiding or reordering back to it.
        /// </summary>
        private GridControlBand CreateBand(GridBandViewModel bandViewModel)
        {
            GridControlBand band = new GridControlBand
            {
                DataContext = bandViewModel
            };

            band.Header = bandViewModel.Header;
            band.Width = bandViewModel.Width;

            band.SetBinding(BaseColumn.VisibleProperty, new Binding(nameof(GridBandViewModel.Visible)) { Mode = BindingMode.TwoWay });
            band.SetBinding(BaseColumn.VisibleIndexProperty, new Binding(nameof(GridBandViewModel.VisibleIndex)) { Mode = BindingMode.TwoWay });

            // Assign replaces the band's child collections with the freshly built lists.
            band.Bands.Assign(bandViewModel.Bands.OrderBy(c => c.VisibleIndex).Select(CreateBand).ToList());
            band.Columns.Assign(bandViewModel.Columns.OrderBy(c => c.VisibleIndex).Select(CreateColumn).ToList());

            return band;
        }

        /// <summary>
        /// Field columns are unbound strings, and their FieldName is a numeric index into a
        /// flight's CertificateFields. The editor is chosen from EditSettingsKey and AllowNegative.
        /// Filtering, grouping and sorting are off, while moving and resizing stay on.
        /// </summary>
        private GridColumn CreateColumn(GridColumnViewModel columnViewModel)
        {
            GridColumn column = new GridColumn
            {
                DataContext = columnViewModel,
                FieldName = columnViewModel.FieldName,
                Header = columnViewModel.Header,
                Width = columnViewModel.Width,
                UnboundType = UnboundColumnType.String,
                EditSettings = TextEditSettingsChooser.ChooseTextEditSettings(columnViewModel.EditSettingsKey, columnViewModel.AllowNegative),
                AllowAutoFilter = false,
                AllowColumnFiltering = DefaultBoolean.False,
                AllowDrop = false,
                AllowGrouping = DefaultBoolean.False,
                AllowMoving = DefaultBoolean.True,
                AllowSorting = DefaultBoolean.False,
                AllowResizing = DefaultBoolean.True,
                AllowBestFit = DefaultBoolean.True
            };

            // SetCurrentValue places the column on its row inside a multi-row band, using the
            // RowIndex from the view model.
            column.SetCurrentValue(BandBase.GridRowProperty, columnViewModel.RowIndex);
            column.SetBinding(BaseColumn.VisibleProperty, new Binding(nameof(GridColumnViewModel.Visible)) { Mode = BindingMode.TwoWay });
            column.SetBinding(BaseColumn.VisibleIndexProperty, new Binding(nameof(GridColumnViewModel.VisibleIndex)) { Mode = BindingMode.TwoWay });

            return column;
        }

        /// <summary>
        /// Serves unbound cells only; the two Bound columns, start time and group, read their
        /// properties directly. FieldName must parse as an integer, so a column named "3" reads and
        /// writes CertificateFields[3] of that row's flight.
        /// </summary>
        private void GridControl_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            var gridControl = e.Source;
            // ListSourceRowIndex indexes the source list, not the on-screen order, so grouping
            // does not shift which flight a cell maps to.
            var flights = (ObservableList<FlightViewModel>)gridControl.ItemsSource;
            var fieldNameAsInt = Convert.ToInt32(e.Column.FieldName);

            var flightField = flights[e.ListSourceRowIndex].CertificateFields[fieldNameAsInt];

            if (e.IsGetData)
            {
                e.Value = flightField.ValueStr;
            }
            else if (e.IsSetData)
            {
                flightField.ValueStr = (string)e.Value;
                // Recomputing totals right after a write keeps the footer in step with the edited
                // value.
                gridControl.UpdateTotalSummary();
            }
        }

        /// <summary>
        /// A field column's total is the sum of the field over the certificate's own flights, shown
        /// in the form of the field's data type.
        /// </summary>
        private void GridControl_OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            var item = e.Item as GridSummaryItem;
            // Group summaries and items whose FieldName is not an integer are left alone;
            // FieldName "5", for example, asks the view model for the total of field 5.
            if (e.IsGroupSummary || item == null || !int.TryParse(item.FieldName, out var fieldIndex))
            {
                return;
            }

            e.TotalValue = ViewModel.GetFieldTotalText(fieldIndex);
        }

        /// <summary>
        /// Plain Tab first lets date and text editors step through their own ranges. Otherwise, on
        /// the last flight of the present group in the last visible column, it adds a flight and
        /// leaves the key unhandled so the grid moves on as usual. Ctrl+N always adds a flight and
        /// consumes the key.
        /// </summary>
        private void TableView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var tableView = MainGridControl.View as TableView;
            if (tableView == null || ViewModel == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Tab:
                    {
                        // Shift+Tab and other modified Tabs keep the grid's default handling.
                        if (Keyboard.Modifiers != ModifierKeys.None)
                        {
                            break;
                        }

                        var visualFocusScope = e.OriginalSource as Visual;

                        // When a helper has moved within an editor, the key is consumed so the
                        // grid does not also leave the cell.
                        if (GridControlNavigationHelper.SendKeyRightIfInDateEdit(visualFocusScope) ||
                            GridControlNavigationHelper.MoveFocusToNextEditRangeOfAncestorOfTextEditType(visualFocusScope))
                        {
                            e.Handled = true;
                            return;
                        }

                        var currentGroup = GetPresentGroupHandle();
                        // The last flight of the group is its child at index count - 1.
                        var childRowHandle = MainGridControl.GetChildRowHandle(currentGroup, MainGridControl.GetChildRowCount(currentGroup) - 1);
                        if (tableView.FocusedRowHandle == childRowHandle && MainGridControl.CurrentColumn == tableView.VisibleColumns.Last())
                        {
                            ViewModel.AddFlightCommand.Execute(null);
                        }

                        break;
                    }
                case Key.N:
                    {
                        // A bare N falls through, so it can still be typed into a cell.
                        if (Keyboard.Modifiers != ModifierKeys.Control) return;

                        ViewModel.AddFlightCommand.Execute(null);
                        e.Handled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs after a rebuild and on every current-item change. ShowEditor is queued at
        /// Background priority so it runs only after the grid has finished its pending focus and
        /// layout work.
        /// </summary>
        private void StartEditFirstCell()
        {
            if (MainGridControl.View is TableView tableView && tableView.VisibleColumns.Any())
            {
                MainGridControl.CurrentColumn = tableView.VisibleColumns.First();
                Dispatcher.BeginInvoke(new Action(tableView.ShowEditor), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Scans visible rows for the group row whose value is "2_Present" and returns its handle,
        /// or 0 when no such group is shown.
        /// </summary>
        private int GetPresentGroupHandle()
        {
            int visibleRowCount = MainGridControl.VisibleRowCount;
            for (int i = 0; i < visibleRowCount; i++)
            {
                int handle = MainGridControl.GetRowHandleByVisibleIndex(i);
                if (MainGridControl.IsGroupRowHandle(handle) && (string)MainGridControl.GetGroupRowValue(handle) == "2_Present")
                    return handle;
            }
            return 0;
        }

        private void GridControl_OnCurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            StartEditFirstCell();
        }

        /// <summary>
        /// Only ObservableCollection&lt;FlightViewModel&gt; sources are tracked; the old source is
        /// unsubscribed so it stops moving focus in this grid.
        /// </summary>
        private void GridControl_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            var newFlightSource = e.NewItemsSource as ObservableCollection<FlightViewModel>;
            if (newFlightSource != null)
            {
                newFlightSource.CollectionChanged += SourceCollection_CollectionChanged;
            }
            var oldFlightSource = e.OldItemsSource as ObservableCollection<FlightViewModel>;
            if (oldFlightSource != null)
            {
                oldFlightSource.CollectionChanged -= SourceCollection_CollectionChanged;

            }
        }

        /// <summary>
        /// Reacts only to additions. When any added flight belongs to "2_Present", focus moves to
        /// the last row of that group. With three present flights and one added, the child count is
        /// 4, so the row at index 3 gets focus, in the first visible column.
        /// </summary>
        private void SourceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems == null || e.NewItems.Count == 0)
            {
                return;
            }

            bool newItemsIsPresent = e.NewItems.Cast<FlightViewModel>().Any(newFlight => newFlight.GroupName == "2_Present");

            if (newItemsIsPresent)
            {
                var tableView = (TableView)MainGridControl.View;
                var groupRowHandle = GetPresentGroupHandle();
                var childRowHandle = MainGridControl.GetChildRowHandle(groupRowHandle, MainGridControl.GetChildRowCount(groupRowHandle) - 1);
                var childVisibleIndex = MainGridControl.GetRowVisibleIndexByHandle(childRowHandle);
                tableView.MoveFocusedRow(childVisibleIndex);
                MainGridControl.CurrentColumn = tableView.VisibleColumns.FirstOrDefault();
            }
        }

        /// <summary>
        /// Writes the editor's value into the cell while it is still being edited rather than on
        /// commit. For field columns this goes through GridControl_OnCustomUnboundColumnData, which
        /// also refreshes the totals.
        /// </summary>
        private void TableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            var gridControl = MainGridControl;
            gridControl.SetCellValue(e.RowHandle, e.Column, e.Value);
        }

        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only cell context menus get the view model's customizations.
            if (e.MenuType == GridMenuType.RowCell)
            {
                ViewModel.WpfContextMenuService.CreateContextMenu(e.Customizations);
            }
        }

        #region Implementation of IChangeableControl

        /// <summary>
        /// Change-tracking members forward to the view model, and the null-conditional forms report
        /// false or null when no view model is set.
        /// </summary>
        public bool SaveChanges()
        {
            return ViewModel.SaveChanges();
        }

        public void RejectChanges()
        {
            ViewModel?.RejectChanges();
        }

        public bool IsChanged
        {
            get { return ViewModel?.IsChanged ?? false; }
        }

        public bool CanSave
        {
            get { return ViewModel?.CanSave ?? false; }
        }

        public RelayCommand SaveCommand
        {
            get { return ViewModel?.SaveCommand; }
        }

        public string ChangebleObjectDisplayName
        {
            get { return ViewModel?.ChangebleObjectDisplayName; }
        }

        #endregion

        #region Implementation of IRefreshableControl

        /// <summary>
        /// Refresh members forward to the view model in the same way.
        /// </summary>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            ViewModel.Refresh(refreshParent, refreshFromDb);
        }

        public IEnumerable<Dalritor.Core.DataStruct.IEntity> GetRefreshableEntities()
        {
            return ViewModel.GetRefreshableEntities();
        }

        public RelayCommand RefreshCommand
        {
            get { return ViewModel.RefreshCommand; }
        }

        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return ViewModel.GetRefreshAction();
        }

        #endregion
    }
}
