/*
 * Code-behind for a grid control that connects a DevExpress GridControl to the
 * BaseEntitiesGridViewModel found in its DataContext. When the DataContext changes, it gives the
 * view model expand and collapse commands plus refresh and best-fit callbacks. It also rebuilds a
 * panel of filter text boxes that are two-way bound to the view model's ColumnFilters dictionary.
 * Row double-click handlers are attached to the main view and moved between views as focus passes
 * to detail grids. A double-click runs the first enabled open-file, edit or view command, or else
 * may raise DefaultActionFired. Ctrl+C and Ctrl+V are routed to enabled app commands with the same
 * shortcut, and the refresh members forward to the view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Dialogs;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;


namespace Dalritor.Wpf.Controls.Grid
{
    public partial class EntitiesGrid : IRefreshableDataSourceControl, IDefaultActionControl, IFocusableControl
    {
        public EntitiesGrid()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;

            // The first view gets its double-click handler here;
            // MainEntitiesGridControl_OnGridViewChanged moves the handlers whenever the view is
            // later replaced.
            InitView(MainEntitiesGridControl.View);
            MainEntitiesGridControl.View.FocusedViewChanged += MainViewOnFocusedViewChanged;

            MainEntitiesGridControl.PreviewKeyDown += MainEntitiesGridControl_PreviewKeyDown;
        }

        private void MainEntitiesGridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+C and Ctrl+V are mapped, and the text must equal a command's Shortcut
            // string exactly. HasFlag also matches when Shift or Alt is held along with Control,
            // so Ctrl+Shift+C is treated as Ctrl+C.
            string keyGesture = null;
            if (e.Key == Key.C && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                keyGesture = "Ctrl+C";
            else if (e.Key == Key.V && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                keyGesture = "Ctrl+V";

            if (keyGesture != null)
            {
                // The first enabled command with a matching Shortcut wins. The key is marked
                // handled only when such a command runs; otherwise the key event keeps routing as
                // usual.
                var appCommand = ViewModel.CommandProvider.GetCommands().
                    FirstOrDefault(c => c.IsEnabled && c.Shortcut == keyGesture);

                if (appCommand != null)
                {
                    appCommand.Execute();
                    e.Handled = true;
                }
            }
        }

        #region expressions

        /// <summary>
        /// Used by the cancel button of every filter box this control builds. Each button passes
        /// its own ButtonEdit as the parameter, and any other parameter is ignored.
        /// </summary>
        private RelayCommand ClearColumnFilterCommand { get; } = new RelayCommand(buttonEdit =>
        {
            var buttonEditBase = buttonEdit as ButtonEdit;
            buttonEditBase?.Clear();
        });

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the new DataContext is not a BaseEntitiesGridViewModel, the method returns at
            // once, so the existing filter boxes and commands stay as they were.
            if (ViewModel == null)
                return;

            var viewModel = ViewModel;
            // The control builds these commands because they need the grid's row handles. Each one
            // acts on the first selected handle and then re-raises CanExecuteChanged on both
            // commands, because expanding or collapsing a row changes which of the two is
            // available.
            viewModel.ExpandCommand = new RelayCommand(() =>
            {
                var rowHandle = MainEntitiesGridControl.GetSelectedRowHandles()[0];
                MainEntitiesGridControl.ExpandGroupRow(rowHandle);

                ViewModel.CollapseCommand.OnCanExecuteChanged();
                ViewModel.ExpandCommand.OnCanExecuteChanged();
            }, () =>
            {
                // Enabled only when exactly one row is selected and that row is a collapsed group
                // row; data rows and multi-row selections disable it.
                if (MainEntitiesGridControl.GetSelectedRowHandles().Count() != 1)
                    return false;
                var rowHandle = MainEntitiesGridControl.GetSelectedRowHandles()[0];
                return MainEntitiesGridControl.IsGroupRowHandle(rowHandle) && !MainEntitiesGridControl.IsGroupRowExpanded(rowHandle);
            });

            viewModel.CollapseCommand = new RelayCommand(() =>
            {
                var rowHandle = MainEntitiesGridControl.GetSelectedRowHandles()[0];
                MainEntitiesGridControl.CollapseGroupRow(rowHandle);
                ViewModel.CollapseCommand.OnCanExecuteChanged();
                ViewModel.ExpandCommand.OnCanExecuteChanged();
            }, () =>
            {
                // Mirror of the expand check: a single selected group row that is currently
                // expanded.
                if (MainEntitiesGridControl.GetSelectedRowHandles().Count() != 1)
                    return false;
                var rowHandle = MainEntitiesGridControl.GetSelectedRowHandles()[0];
                return MainEntitiesGridControl.IsGroupRowHandle(rowHandle) && MainEntitiesGridControl.IsGroupRowExpanded(rowHandle);
            });

            // When the old and new view models share the same ListViewSettings object, the sorting
            // and filters left from the previous data are cleared. With different settings this
            // step is skipped.
            var oldValue = e.OldValue as BaseEntitiesGridViewModel;

            if (oldValue != null && oldValue.ListViewSettings == viewModel.ListViewSettings)
            {
                MainEntitiesGridControl.ResetSorting();
                MainEntitiesGridControl.ClearFilters();
            }

            // These callbacks let the view model refresh the grid's data or best-fit its columns
            // without holding a reference to the control.
            viewModel.SetRefreshView(() =>
            {
                MainEntitiesGridControl.RefreshData();
            });

            viewModel.SetApplyBestFit(() =>
            {
                MainEntitiesGridControl.BestFitColumns();
            });

            // Reset on every DataContext change; Hyperlink_OnClick sets it back to true.
            viewModel.HasAnyAttemptLoadEmptyGrid = false;

            // The filter boxes are rebuilt from scratch. Both the layout children and the
            // dictionary they bind to are emptied first, so no entries from a previous view model
            // remain.
            ColumnFilters.Children.Clear();

            viewModel.ColumnFilters.Clear();
            // A column qualifies only if it is not calculated and allows server filtering, and
            // only if its entity property exists and is not an array, embedded or file property.
            foreach (var listViewSettingsProperty in viewModel.ListViewSettings.View.Properties.Where(p =>
            {
                if (p.IsCalculated || !p.AllowServerFiltering)
                    return false;
                var propertyInfo = viewModel.EntityType.GetProperty(p.PropertyPathName);
                return propertyInfo != null && !propertyInfo.IsArrayTypeProperty() && !propertyInfo.IsEmbeddedProperty() &&
                       !propertyInfo.IsFileProperty();
            }))
            {
                var propertyPath = listViewSettingsProperty.PropertyPathName;
                var property = viewModel.EntityType.GetProperty(propertyPath);
                // Reference-typed columns filter on the referenced type's presentation property.
                // For example, a column Customer whose type presents Name gets the key
                // Customer.Name.
                if (property.PropertyType.IsReferenceType)
                    propertyPath += "." + property.PropertyType.GetPresentationProperty().Name;
                // Two columns can resolve to the same key. Only the first of them creates a box
                // and supplies the Header used as its label.
                if (!viewModel.ColumnFilters.ContainsKey(propertyPath))
                {
                    viewModel.ColumnFilters.Add(propertyPath, null);
                    var buttonEdit = new ButtonEdit { AllowDefaultButton = false };
                    buttonEdit.Buttons.Add(new ButtonInfo { GlyphKind = GlyphKind.Cancel, Command = ClearColumnFilterCommand, CommandParameter = buttonEdit });
                    // The indexer path writes typed text straight into the dictionary entry added
                    // above with a null value, resolved against the box's DataContext.
                    buttonEdit.SetBinding(TextEditBase.TextProperty,
                        new Binding("ColumnFilters[" + propertyPath + "]") { Mode = BindingMode.TwoWay });

                    ColumnFilters.Children.Add(new LayoutItem
                    {
                        Label = listViewSettingsProperty.Header,
                        AddColonToLabel = true,
                        Content = buttonEdit
                    });
                }
            }
        }

        /// <summary>
        /// Null whenever the DataContext is missing or is not a BaseEntitiesGridViewModel.
        /// </summary>
        public BaseEntitiesGridViewModel ViewModel => DataContext as BaseEntitiesGridViewModel;

        /// <summary>
        /// Layout is saved and restored by passing the stream straight to the grid control's own
        /// serialization.
        /// </summary>
        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            MainEntitiesGridControl.SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            MainEntitiesGridControl.RestoreLayoutFromStream(stream);
        }

        #endregion

        #region IRefreshableDataSourceControl implementation

        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            // Does nothing when there is no view model.
            ViewModel?.Refresh(refreshParent, refreshFromDb);
        }

        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return ViewModel.GetRefreshableEntities();
        }

        public RelayCommand RefreshCommand => ViewModel.RefreshCommand;

        /// <summary>
        /// The returned delegate reads ViewModel only when it is invoked, so it follows later
        /// DataContext changes. If the view model returns a null action, the call does nothing.
        /// </summary>
        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return (refreshParent, refreshFromDb) =>
            {
                ViewModel.GetRefreshAction()?.Invoke(refreshParent, refreshFromDb);
            };
        }

        /// <summary>
        /// False when the view model does not itself implement IRefreshableDataSourceControl.
        /// </summary>
        public bool FilterChanged
        {
            get
            {
                var refreshableControl = ViewModel as IRefreshableDataSourceControl;
                return refreshableControl != null && refreshableControl.FilterChanged;
            }
        }

        #endregion

        public UIElement GetFirstFocusedElement => MainEntitiesGridControl;

        #region detail grids

        /// <summary>
        /// When focus moves between the master and detail views, the double-click handler is
        /// removed from the old view's grid and added to the new one. Grids are resolved through
        /// GetGridOfView, which may substitute the detail pattern grid.
        /// </summary>
        private void MainViewOnFocusedViewChanged(object sender, FocusedViewChangedEventArgs e)
        {
            if (e.OldView != null)
            {
                var grid = GetGridOfView(e.OldView);
                ClearView(grid.View);
            }
            if (e.NewView != null)
            {
                var grid = GetGridOfView(e.NewView);
                InitView(grid.View);
            }
        }

        /// <summary>
        /// Runs when the main grid's view is replaced. The old view loses both its handlers and the
        /// new view gains them, which keeps the subscriptions from piling up.
        /// </summary>
        private void MainEntitiesGridControl_OnGridViewChanged(object sender, GridViewChangedEventArgs e)
        {
            if (e.OldView != null)
            {
                ClearView(e.OldView);

                e.OldView.FocusedViewChanged -= MainViewOnFocusedViewChanged;
            }
            if (e.NewView != null)
            {
                InitView(e.NewView);

                e.NewView.FocusedViewChanged += MainViewOnFocusedViewChanged;
            }
        }

        /// <summary>
        /// Only TreeListView and TableView are handled; any other view type gets no double-click
        /// handler.
        /// </summary>
        private void ClearView(DataViewBase view)
        {
            if (view is TreeListView)
                ((TreeListView) view).RowDoubleClick -= View_OnRowDoubleClick;
            if (view is TableView)
                ((TableView) view).RowDoubleClick -= View_OnRowDoubleClick;
        }

        private void InitView(DataViewBase view)
        {
            if (view is TreeListView)
                ((TreeListView) view).RowDoubleClick += View_OnRowDoubleClick;
            if (view is TableView)
                ((TableView) view).RowDoubleClick += View_OnRowDoubleClick;
        }

        private void View_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // The view model is taken from the grid that owns the clicked view, or from its detail
            // pattern grid. Detail rows therefore use their own commands rather than this
            // control's ViewModel.
            var viewModel = GetGridOfView((DataViewBase) sender).DataContext as BaseEntitiesGridViewModel;
            if (viewModel == null)
                return;

            // Order of preference: first an enabled OpenFile command, tried only when the entity
            // type is named Document; then Edit; then View. The first command found runs and ends
            // the handler.
            var fileFormEntityType = viewModel.EntityType.Name == "Document";
            if (fileFormEntityType)
            {
                var openFileCommand = viewModel.CommandProvider.GetCommands().
                    FirstOrDefault(c => c.IsEnabled && c.Name == CommandName.OpenFile.ToString());
                if (openFileCommand != null)
                {
                    openFileCommand.Execute();
                    return;
                }
            }
            var editCommand = viewModel.CommandProvider.GetCommands().
                FirstOrDefault(c => c.IsEnabled && c.Name == CommandName.Edit.ToString());
            if (editCommand != null)
            {
                editCommand.Execute();
                return;
            }

            var viewCommand = viewModel.CommandProvider.GetCommands().
                FirstOrDefault(c => c.IsEnabled && c.Name == CommandName.View.ToString());
            if (viewCommand != null)
            {
                viewCommand.Execute();
                return;
            }

            // If no command ran, DefaultActionFired is raised only when the view model does not
            // allow setting current data.
            if (!viewModel.AllowSetCurrentData)
                DefaultActionFired?.Invoke();
        }

        /// <summary>
        /// Returns the DetailPatternGrid when there is one, otherwise the view's own data control.
        /// The cast throws if the data control is not a DalritorWpfGrid.
        /// </summary>
        private DalritorWpfGrid GetGridOfView(DataViewBase view)
        {
            var grid = (DalritorWpfGrid) view.DataControl;

            var gridDetailPatternGrid = grid.DetailPatternGrid;
            if (gridDetailPatternGrid != null)
                grid = gridDetailPatternGrid;

            return grid;
        }

        /// <summary>
        /// A change of selection can change whether expand or collapse applies, so both commands
        /// re-query CanExecute.
        /// </summary>
        private void GridControl_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            ViewModel?.ExpandCommand.OnCanExecuteChanged();
            ViewModel?.CollapseCommand.OnCanExecuteChanged();
        }

        #endregion

        #region IDefaultActionControl impementation

        public event Action DefaultActionFired;

        #endregion

        /// <summary>
        /// Double-clicking a layout GroupBox toggles it between Normal and Minimized. Single
        /// clicks, other sources, and clicks that are not inside a Container are ignored.
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEvents)
        {
            if (mouseEvents.ClickCount < 2)
            {
                return;
            }
            var fieldGroup = mouseEvents.Source as DevExpress.Xpf.LayoutControl.GroupBox;
            if (fieldGroup == null)
            {
                return;
            }
            var editControl = LayoutHelper.FindParentObject<DevExpress.Xpf.Core.Container>((DependencyObject)mouseEvents.OriginalSource);
            if (editControl == null)
            {
                return;
            }

            if (fieldGroup.State == GroupBoxState.Normal)
            {
                fieldGroup.State = GroupBoxState.Minimized;
            }
            else
            {
                fieldGroup.State = GroupBoxState.Normal;
            }
        }

        /// <summary>
        /// Records that loading an empty grid was requested, then collapses the settings panel just
        /// as a search does.
        /// </summary>
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.HasAnyAttemptLoadEmptyGrid = true;

            SettingsPanelGroup.IsCollapsed = true;
        }

        private void SearchBtn_OnClick(object sender, RoutedEventArgs e)
        {
            SettingsPanelGroup.IsCollapsed = true;
        }
    }
}
