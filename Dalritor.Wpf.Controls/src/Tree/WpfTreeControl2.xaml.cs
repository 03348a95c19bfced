/*
 * Code-behind for a catalog tree control that passes user actions to a WpfTreeControlViewModel
 * taken from DataContext. No field holds the view model: each handler reads it again, and the
 * DataContext change handler moves the PropertyChanged and PathViewerItems subscriptions from the
 * old view model to the new one. A breadcrumb path bar is rebuilt whenever PathViewerItems
 * changes. The bar can switch to a text editor and can show a history and favorites menu, both
 * driven by view model flags. Tree events expand, collapse and open nodes and feed type-ahead
 * search, and the public members expose refresh and entity lookup to the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Module;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Wpf.Controls.Tree;
using CommonResources = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Wpf.Controls.Tree
{
    [DataPresenterControl(1, nameof(CommonResources.NewCatalogTree_Wpf), nameof(CommonResources.NewCatalogsTree))]
    public partial class WpfTreeControl2 : IDisposable, ISingletonView, IRefreshableControl
    {
        /// <summary>
        /// Set while a warning message box or the editor's context menu is open, so that the focus
        /// loss they cause does not end path edit mode. It is cleared when the message call returns
        /// or the menu closes.
        /// </summary>
        bool _shouldSkipFocusCheck;

        public WpfTreeControl2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts only on left-button double-clicks inside a row. If the node's entity was deleted,
        /// the view model removes the node instead of running its default command.
        /// </summary>
        private void TreeListView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (!e.HitInfo.InRow || e.ChangedButton != MouseButton.Left) return;
            var viewModel = this.GetViewModel();
            if (viewModel == null) return;
            // The row handle from the hit test resolves to the bound row object, which is cast
            // directly, so rows here are expected to be TreeNodeViewModel instances.
            var node = (TreeNodeViewModel)Tree.GetRow(e.HitInfo.RowHandle);
            if (viewModel.CheckEntityIsDeletedAndRemove(node)) return;
            node.DoExecuteDefaultCommand();
        }

        /// <summary>
        /// Clicking the breadcrumb bar turns on edit mode. ViewModel_PropertyChanged then focuses
        /// the editor and fills it with the current path.
        /// </summary>
        private void PathViewer_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = this.GetViewModel();
            if (viewModel == null) return;
            viewModel.IsPathEditMode = true;
        }

        /// <summary>
        /// Return tries to navigate to the typed path and leaves edit mode only on success. Escape
        /// abandons the edit. Other keys pass through untouched.
        /// </summary>
        private void PathEditor_OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    {
                        var viewModel = this.GetViewModel();
                        if (viewModel == null) return;
                        if (viewModel.TrySetPath(PathEditor.Text))
                            viewModel.IsPathEditMode = false;
                        else
                        {
                            // The message box takes keyboard focus from the editor. Without this
                            // flag, PathEditor_OnLostKeyboardFocus would leave edit mode while the
                            // warning is shown.
                            _shouldSkipFocusCheck = true;
                            var message = string.Format(CommonResources.ObjectTreeViewControl_PathNotFound, PathEditor.Text);
                            viewModel.UiApplicationService.ShowMessage(message, CommonResources.Messages_WarningCaption);
                            _shouldSkipFocusCheck = false;
                            e.Handled = true;
                        }
                        break;
                    }
                case Key.Escape:
                    {
                        var viewModel = this.GetViewModel();
                        if (viewModel == null) return;
                        viewModel.IsPathEditMode = false;
                        e.Handled = true;

                        break;
                    }
            }
        }

        /// <summary>
        /// Losing focus ends edit mode, unless the flag shows that focus went to the warning
        /// message or to the editor's context menu.
        /// </summary>
        private void PathEditor_OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (_shouldSkipFocusCheck) return;
            GetViewModel().IsPathEditMode = false;
        }

        private void PathEditor_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Opening the editor's own menu moves focus away from the editor. The flag stays set
            // until PathTextEditContextMenu_OnClosed clears it.
            _shouldSkipFocusCheck = true;
        }

        private void PathTextEditContextMenu_OnClosed(object sender, RoutedEventArgs e)
        {
            _shouldSkipFocusCheck = false;
        }

        private void PathTextEditContextMenu_CutClick(object sender, RoutedEventArgs e)
        {
            PathEditor.Cut();
        }

        private void PathTextEditContextMenu_CopyClick(object sender, RoutedEventArgs e)
        {
            PathEditor.Copy();
        }

        private void PathTextEditContextMenu_PasteClick(object sender, RoutedEventArgs e)
        {
            PathEditor.Paste();
        }

        private void LeftScrollButton_OnClick(object sender, RoutedEventArgs e)
        {
            PathViewer.LineLeft();
        }

        private void RightScrollButton_OnClick(object sender, RoutedEventArgs e)
        {
            PathViewer.LineRight();
        }

        /// <summary>
        /// Returns null when DataContext is unset or holds another type. Handlers that check the
        /// result skip their work in that case.
        /// </summary>
        private WpfTreeControlViewModel GetViewModel()
        {
            return this.DataContext as WpfTreeControlViewModel;
        }

        /// <summary>
        /// Returns the menu declared in the control's resources. The same instance is reused each
        /// time and emptied on close, so its items are rebuilt on every opening.
        /// </summary>
        private ContextMenu GetContextMenuFromResources()
        {
            return (ContextMenu)Resources["PathContextMenu"];
        }

        /// <summary>
        /// Unsubscribing from the old view model before subscribing to the new one means a replaced
        /// view model no longer drives this control.
        /// </summary>
        private void WpfTreeControl2_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldVm = e.OldValue as WpfTreeControlViewModel;
            var newVm = e.NewValue as WpfTreeControlViewModel;

            if (oldVm != null)
            {
                oldVm.PropertyChanged -= ViewModel_PropertyChanged;
                oldVm.PathViewerItems.CollectionChanged -= PathViewerItems_OnCollectionChanged;
            }

            if (newVm != null)
            {
                newVm.PropertyChanged += ViewModel_PropertyChanged;
                newVm.PathViewerItems.CollectionChanged += PathViewerItems_OnCollectionChanged;
            }
        }

        /// <summary>
        /// Ignores the change details and rebuilds the whole bar. For items A, B, C the panel
        /// becomes button A, "-&gt;", button B, "-&gt;", button C, because a label is added before
        /// every button except the first.
        /// </summary>
        private void PathViewerItems_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PathViewer.Children.Clear();
            var viewModel = this.GetViewModel();
            if (viewModel == null) return;
            foreach (var node in viewModel.PathViewerItems)
            {
                if (PathViewer.Children.Count > 0)
                    PathViewer.Children.Add(new Label { Content = "->", Width = double.NaN, Height = double.NaN, Padding = new Thickness(0, 4, 0, 4) });
                // Each button runs its node's PathViewerCommand, so breadcrumb navigation is
                // carried out by the view model.
                var button = new Button
                {
                    Width = double.NaN,
                    Height = double.NaN,
                    Padding = new Thickness(0, 1, 0, 1),
                    BorderThickness = new Thickness(0),
                    Style = (Style)FindResource(ToolBar.ButtonStyleKey),
                    Content = node.Name,
                    Command = node.PathViewerCommand
                };
                PathViewer.Children.Add(button);
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                // The view model toggles this flag to show or hide the path menu. Edit mode is
                // turned off first, so the editor and the menu are never active together.
                case nameof(WpfTreeControlViewModel.IsPathContextMenuShown):
                    {
                        var viewModel = this.GetViewModel();
                        viewModel.IsPathEditMode = false;
                        var contextMenu = GetContextMenuFromResources();
                        contextMenu.Items.Clear();

                        if (viewModel.IsPathContextMenuShown)
                        {
                            // Both lists are materialized so their lengths can decide the
                            // separator. For example, with 2 history items and 0 favorites the
                            // menu holds 2 items and no separator.
                            var historyItems = viewModel.GetPathHistoryItems().Select(CreatePathMenuItem).ToArray();
                            var favoritesItems = viewModel.GetPathFavoritesItems().Select(CreatePathMenuItem).ToArray();
                            foreach (var item in historyItems)
                                contextMenu.Items.Add(item);
                            if (historyItems.Length != 0 && favoritesItems.Length != 0)
                                contextMenu.Items.Add(new Separator());
                            foreach (var item in favoritesItems)
                                contextMenu.Items.Add(item);
                            // The menu is anchored to the breadcrumb bar before it is opened.
                            contextMenu.PlacementTarget = PathViewer;
                            contextMenu.IsOpen = true;
                        }
                        else
                        {
                            contextMenu.PlacementTarget = null;
                            contextMenu.IsOpen = false;
                        }
                        break;
                    }
                case nameof(WpfTreeControlViewModel.IsPathEditMode):
                    {
                        var viewModel = this.GetViewModel();
                        // Only entering edit mode needs work here: the editor takes focus and gets
                        // the view model's path text.
                        if (viewModel.IsPathEditMode)
                        {
                            PathEditor.Focus();
                            PathEditor.Text = viewModel.GetPathString();
                        }
                        break;
                    }
                case nameof(WpfTreeControlViewModel.CurrentNode):
                    {
                        // A change of the current node can change the toolbar contents, so the
                        // toolbar layout is forced again.
                        CerceTollbarButtonsLayout();
                        break;
                    }
            }
        }

        /// <summary>
        /// Command and Header are bound rather than copied, so the item follows later changes on
        /// the SavedPathViewModel it uses as DataContext.
        /// </summary>
        private static MenuItem CreatePathMenuItem(SavedPathViewModel viewModel)
        {
            var result = new MenuItem { DataContext = viewModel };
            result.SetBinding(MenuItem.CommandProperty, new Binding(nameof(SavedPathViewModel.Command)));
            result.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding(nameof(SavedPathViewModel.Header)));
            return result;
        }

        private void PathContextMenu_OnClosed(object sender, RoutedEventArgs e)
        {
            GetContextMenuFromResources().Items.Clear();
        }

        /// <summary>
        /// Children are loaded when the node is expanded, and the expanded state is copied into the
        /// node. Both toolbar commands then re-query CanExecute, because their availability depends
        /// on that state.
        /// </summary>
        private void TreeListView_OnNodeExpanding(object sender, TreeListNodeAllowEventArgs e)
        {
            var node = (TreeNodeViewModel)e.Row;
            node.PopulateChildren();
            node.IsExpanded = true;
            GetViewModel().ExpandCommand.OnCanExecuteChanged(null);
            GetViewModel().CollapseCommand.OnCanExecuteChanged(null);
        }

        void CerceTollbarButtonsLayout()
        {
            // нужно для корректного отображения кнопок на тулбаре. Механизм автоматического расположения элементов, которые не помещаются на тулбаре, в overflow-меню сбоит - нет нужных элементов в overflow-меню
            Width = ActualWidth - 1;
            // The width is set one pixel below the current actual width and a layout pass is
            // forced. Clearing the local value afterwards returns the control to its normal
            // sizing.
            this.CoerceValue(WidthProperty);
            UpdateLayout();
            ClearValue(WidthProperty);
        }

        /// <summary>
        /// Does nothing when there is no view model.
        /// </summary>
        public void FindEntity(IEntity entity)
        {
            var viewModel = this.GetViewModel();
            if (viewModel == null) return;
            viewModel.FindEntity(entity);
        }

        public void Dispose()
        {
            GetViewModel();
        }

        public string PresenterCaption => "Каталоги";

        /// <summary>
        /// If the object equals the object behind the current node's repository, that node becomes
        /// the tree root. Otherwise only IEntity objects are looked up, and any other object is
        /// ignored.
        /// </summary>
        public void SelectObject(object o)
        {
            var entity = o as IEntity;
            var entityRepository = o as IEntitiesRepository<IEntity>;
            if (entityRepository != null && Equals(GetViewModel().CurrentNode?.GetObject(), entityRepository))
            {
                GetViewModel().DoSetNodeAsRoot(GetViewModel().CurrentNode);
                return;
            }
            if (entity == null) return;
            FindEntity(entity);
        }

        /// <summary>
        /// Only row-cell menus get their items from the view model's context menu service. Other
        /// grid menu types keep their default content.
        /// </summary>
        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType == GridMenuType.RowCell)
            {
                GetViewModel().ContextMenuService.CreateContextMenu(e.Customizations);
            }
        }

        /// <summary>
        /// Mirrors the expanding handler: the node's flag is cleared, and both commands re-query
        /// CanExecute.
        /// </summary>
        private void TreeListView_OnNodeCollapsed(object sender, TreeListNodeEventArgs e)
        {
            ((TreeNodeViewModel)e.Row).IsExpanded = false;
            GetViewModel().ExpandCommand.OnCanExecuteChanged(null);
            GetViewModel().CollapseCommand.OnCanExecuteChanged(null);
        }

        /// <summary>
        /// Without a view model, the call does nothing.
        /// </summary>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            GetViewModel()?.Refresh(refreshParent, refreshFromDb);
        }

        /// <summary>
        /// Returns null when there is no view model.
        /// </summary>
        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return GetViewModel()?.GetRefreshableEntities();
        }

        /// <summary>
        /// Evaluated on each read, so it follows whichever view model is currently in DataContext,
        /// or gives null when there is none.
        /// </summary>
        public Wpf.Controls.Core.RelayCommand RefreshCommand => GetViewModel()?.RefreshCommand;

        /// <summary>
        /// Unlike the neighbouring members, this one has no null check on the view model.
        /// </summary>
        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return GetViewModel().GetRefreshAction();
        }

        /// <summary>
        /// Builds the tree's incremental search string from typed text. Blank or whitespace-only
        /// text and text containing escape leave the string unchanged. A lone backspace drops the
        /// last character, so "abc" becomes "ab", while an empty string stays empty. Any other text
        /// is appended, so "ab" plus "c" gives "abc".
        /// </summary>
        private void Tree_OnTextInput(object sender, TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            if (string.IsNullOrWhiteSpace(e.Text))
                return;

            if (e.Text.Contains((char)27) /* ESCAPE */)
                return;

            if (e.Text.Length == 1 && e.Text[0] == (char)8 /* BACKSPACE */)
            {
                // A null search string has nothing to shorten, so backspace is ignored.
                if (Tree.View.SearchString == null)
                    return;

                var searchStringLength = Tree.View.SearchString.Length;

                if (searchStringLength > 0)
                    Tree.View.SearchString = Tree.View.SearchString.Remove(searchStringLength - 1);

                return;
            }

            Tree.View.SearchString += e.Text;
        }
    }
}
