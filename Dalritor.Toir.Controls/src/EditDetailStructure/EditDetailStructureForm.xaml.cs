/*
 * Hosts a tree-based editor whose DataContext is an EditDetailStructureViewModel, and routes
 * ribbon, menu and mouse actions to that view model's commands. When the DataContext changes, the
 * form moves the tree's update, expand and save-state event subscriptions from the old view model
 * to the new one. Most actions first move keyboard focus to commit pending edits, then may ask the
 * user to save before running a command. Save and refresh queue expand-all and a reselection pass
 * on the dispatcher, so they run after the tree has been repopulated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Toir.Controls.EditDetailStructure
{
    public partial class EditDetailStructureForm : UserControl, IChangeableRibbonControl
    {
        static EditDetailStructureForm()
        {
            // Touching the DevExpress grid RowDefinition type makes the runtime load that assembly
            // when this class is first initialized; the name is only written to trace listeners.
            Trace.WriteLine(typeof(DevExpress.Xpf.Grid.RowDefinition).Name);
        }

        public EditDetailStructureForm()
        {
            InitializeComponent();
            // CanSave is constantly true, so this command is always executable; the real save
            // state is reported by IsChanged.
            SaveCommand = new RelayCommand(() => SaveChanges(), () => CanSave);
        }

        /// <summary>
        /// Unsaved only while the view model still needs saving and has not recorded a successful
        /// save; false with no view model.
        /// </summary>
        public bool IsChanged => (ViewModel != null) && (ViewModel.NeedSave && !ViewModel.ChangesSaved);

        public bool CanSave => true;

        public RelayCommand SaveCommand { get; }

        public string ChangebleObjectDisplayName => $"РсРС {ViewModel.RootObject}";

        /// <summary>
        /// Null whenever the DataContext is not this view model type, which is why most handlers
        /// check it first.
        /// </summary>
        private EditDetailStructureViewModel ViewModel => DataContext as EditDetailStructureViewModel;

        private void EditDetailStructureForm_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is EditDetailStructureViewModel oldContext)
            {
                oldContext.DetailViewModelsUpdateBegun -= TreeControl.BeginDataUpdate;
                oldContext.DetailViewModelsUpdateEnded -= TreeControl.EndDataUpdate;
                // Closes any data update the old context began, since its matching end event can
                // no longer reach the tree after unsubscribing.
                TreeControl.EndDataUpdate();
                oldContext.DetailsTreeShouldBeExpanded -= TreeControl.View.ExpandAllNodes;
                oldContext.SaveCommand.CanExecuteChanged -= SaveCommandOnCanExecuteChanged;
            }
            if (e.NewValue is EditDetailStructureViewModel newContext)
            {
                newContext.DetailViewModelsUpdateBegun += TreeControl.BeginDataUpdate;
                newContext.DetailViewModelsUpdateEnded += TreeControl.EndDataUpdate;
                newContext.DetailsTreeShouldBeExpanded += TreeControl.View.ExpandAllNodes;
                newContext.SaveCommand.CanExecuteChanged += SaveCommandOnCanExecuteChanged;
            }
        }

        /// <summary>
        /// Forwards the view model's save availability changes to the form's own SaveCommand so
        /// controls bound to it re-query.
        /// </summary>
        private void SaveCommandOnCanExecuteChanged(object sender, EventArgs eventArgs)
        {
            SaveCommand.OnCanExecuteChanged(null);
        }

        private void AddRoutineTasksAtTheEndOfGuiTaskQueue(object sender, ItemClickEventArgs args)
        {
            AddRoutineTasksAtTheEndOfGuiTaskQueue();
        }

        /// <summary>
        /// BeginInvoke defers both actions until the current handler finishes; they run in queue
        /// order, expanding first and then reselecting.
        /// </summary>
        private void AddRoutineTasksAtTheEndOfGuiTaskQueue()
        {
            Dispatcher.BeginInvoke(new Action(TreeControl.View.ExpandAllNodes));
            Dispatcher.BeginInvoke(new Action(TreeControlSelectionWorkaround));
        }

        private void NamePresenter_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditSelectedItem();
        }

        private void ItemEdit_OnItemClick(object sender, ItemClickEventArgs e)
        {
            EditSelectedItem();
        }

        /// <summary>
        /// Editing needs a saved selection whose first item is a DetailViewModel; any other first
        /// item, such as a non-detail node, is ignored.
        /// </summary>
        private void EditSelectedItem()
        {
            FixFocus();

            if (!RequestUserToSaveSelectedItem(Dalritor.Common.Resource.Properties.Resources.CommandNeedsSaveChangesWarning))
                return;

            if (!(ViewModel?.SelectedItems.FirstOrDefault() is DetailViewModel))
                return;

            if (ViewModel.EditItemCommand.CanExecute(null))
                ViewModel.EditItemCommand.Execute(null);
        }

        /// <summary>
        /// The list grows while it is walked, giving a breadth-first flattening: two roots with
        /// three children each start at 2 entries, become 5 at i=0 and 8 at i=1. Nodes whose
        /// content matches a currently selected view model are then selected again.
        /// </summary>
        private void TreeControlSelectionWorkaround()
        {
            var list = new List<TreeListNode>(TreeControl.View.Nodes);
            for (var i = 0; i < list.Count; i++)
                list.AddRange(list[i].Nodes);

            var selectedViewModels = TreeControl.SelectedItems.OfType<IStructureElementViewModel>().ToArray();
            foreach (var node in list.Where(n => selectedViewModels.Contains(n.Content as IStructureElementViewModel)))
                TreeControl.SelectItem(node);
        }

        private void TreeListView_OnLoaded(object sender, RoutedEventArgs e)
        {
            TreeControl.View.BestFitColumns();
            TreeControl.View.ExpandAllNodes();
        }

        private void ItemSave_OnItemClick(object sender, ItemClickEventArgs e)
        {
            SaveAndRefresh();
        }

        /// <summary>
        /// Queues the routine tasks before saving, and again before a refresh. After a successful
        /// save and refresh, four deferred actions run once this method returns.
        /// </summary>
        private void SaveAndRefresh()
        {
            FixFocus();

            AddRoutineTasksAtTheEndOfGuiTaskQueue();
            if ((ViewModel != null) && ViewModel.SaveCommand.CanExecute(null))
            {
                ViewModel.SaveCommand.Execute(null);

                if (ViewModel.ChangesSaved)
                    if (ViewModel.RefreshCommand.CanExecute(null))
                    {
                        AddRoutineTasksAtTheEndOfGuiTaskQueue();
                        ViewModel.RefreshCommand.Execute(null);
                    }
            }

        }

        /// <summary>
        /// Completeness checking works on the whole structure, so it asks to save all changes, not
        /// just the selected item.
        /// </summary>
        private void ItemCheckComplete_OnItemClick(object sender, ItemClickEventArgs e)
        {
            FixFocus();

            if (!RequestUserToSaveAll(Dalritor.Common.Resource.Properties.Resources.CommandNeedsSaveChangesWarning))
                return;

            if (ViewModel == null)
                return;

            if (ViewModel.CheckCompleteCommand.CanExecute(null))
                ViewModel.CheckCompleteCommand.Execute(null);
        }

        /// <summary>
        /// Moving focus to the next element makes the focused editor lose focus, which commits
        /// values whose bindings update on lost focus before the view model is read.
        /// </summary>
        private void FixFocus()
        {
            var request = new TraversalRequest(FocusNavigationDirection.Next);
            (Keyboard.FocusedElement as UIElement)?.MoveFocus(request);
        }

        /// <summary>
        /// The command is queued on the dispatcher rather than executed inside the click handler;
        /// the same pattern is used for counters and resources.
        /// </summary>
        private void InitialDischarge_Click(object sender, RoutedEventArgs e)
        {
            if (!RequestUserToSaveSelectedItem(Dalritor.Common.Resource.Properties.Resources.CommandNeedsSaveChangesWarning))
                return;

            var selectedItem = ViewModel?.SelectedItems.FirstOrDefault() as DetailViewModel;
            if (selectedItem == null)
                return;

            if (selectedItem.EditInitialDischargeCommand.CanExecute(null))
                Dispatcher.BeginInvoke(
                    new Action(
                        () => {
                            selectedItem.EditInitialDischargeCommand.Execute(null);
                        }));
        }

        private void CountersAndResources_OnClick(object sender, RoutedEventArgs e)
        {
            if (!RequestUserToSaveSelectedItem(Dalritor.Common.Resource.Properties.Resources.CommandNeedsSaveChangesWarning))
                return;

            var selectedItem = ViewModel?.SelectedItems.FirstOrDefault() as DetailViewModel;
            if (selectedItem == null)
                return;

            if (selectedItem.EditCountersAndResourcesCommand.CanExecute(null))
                Dispatcher.BeginInvoke(
                    new Action(
                        () => {
                            selectedItem.EditCountersAndResourcesCommand.Execute(null);
                        }));
        }

        /// <summary>
        /// Returns true when the first selected item is a detail with no unsaved changes, or when
        /// the user agrees and the save clears them. It returns false if there is no such item, the
        /// user declines, or changes remain after saving.
        /// </summary>
        private bool RequestUserToSaveSelectedItem(string message)
        {
            var selectedItem = ViewModel?.SelectedItems.FirstOrDefault() as DetailViewModel;
            if (selectedItem == null)
                return false;

            if (selectedItem.HasChanges && !ViewModel.ChangesSaved)
                if (ViewModel.UiApplicationService.ShowMessageDialog(
                        message,
                        "Предупреждение",
                        ButtonsType.YesNo,
                        IconType.Warning) == DalritorDialogResult.Yes)
                {
                    SaveAndRefresh();

                    // The selection is read again because SaveAndRefresh may have refreshed the
                    // data.
                    selectedItem = ViewModel.SelectedItems.FirstOrDefault() as DetailViewModel;
                    if (selectedItem == null)
                        return false;

                    if (selectedItem.HasChanges && !ViewModel.ChangesSaved)
                        return false;
                }
                else
                {
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Same flow as the selected-item check, but it judges the whole view model by NeedSave.
        /// </summary>
        private bool RequestUserToSaveAll(string message)
        {
            if (ViewModel == null)
                return false;

            if (ViewModel.NeedSave && !ViewModel.ChangesSaved)
                if (ViewModel.UiApplicationService.ShowMessageDialog(
                        message,
                        "Предупреждение",
                        ButtonsType.YesNo,
                        IconType.Warning) == DalritorDialogResult.Yes)
                {
                    SaveAndRefresh();

                    if (ViewModel.NeedSave && !ViewModel.ChangesSaved)
                        return false;
                }
                else
                {
                    return false;
                }

            return true;
        }

        public bool SaveChanges()
        {
            FixFocus();
            // With no view model there is nothing to save, so this counts as success.
            return ViewModel == null || ViewModel.SaveChanges();
        }

        public void RejectChanges()
        {
            if (ViewModel == null)
                return;

            ViewModel.RejectChanges();
            // The refresh runs without a CanExecute check, unlike the refresh after saving.
            ViewModel.RefreshCommand.Execute(null);
        }

        public RibbonPageCategory GetRibbonPageCategory()
        {
            var result = (RibbonPageCategory)Resources["RibbonPageCategory"];
            // Setting the DataContext to the form lets ribbon bindings reach its members, such as
            // SaveCommand.
            result.DataContext = this;
            return result;
        }

        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only row-cell menus are customized; header and other grid menus keep their defaults.
            if (e.MenuType == GridMenuType.RowCell)
                ViewModel?.ContextMenuService.CreateContextMenu(e.Customizations, GetRibbonPageCategory());
        }

        /// <summary>
        /// Focusing the button takes focus away from any active editor, committing its value before
        /// the button's own action.
        /// </summary>
        private void EditWorkSetsButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Focus();
        }

        private void DateEdit_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is DevExpress.Xpf.Editors.DateEdit dateEdit))
                return;

            // Deferred so the selection of the first two characters is applied after the current
            // focus handling has finished.
            Dispatcher.BeginInvoke(
                new Action(
                    () => {
                        dateEdit.Select(0, 2);
                    }));
        }
    }
}
