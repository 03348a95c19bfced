/*
 * A DevExpress window that edits a detail structure tree bound to an
 * EditStandardDetailStructureViewModel. On each data context change, the model's update-begun and
 * update-ended events are wired to the tree's BeginDataUpdate and EndDataUpdate, so the tree
 * pauses refreshing while the model rebuilds its items. OK saves and closes only if SaveChanges
 * succeeds; any other close rolls the model's changes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using TreeListNode = DevExpress.Xpf.Grid.TreeListNode;

namespace Dalritor.Toir.Controls.EditStandartDetailStructure {
    public partial class EditStandardDetailStructureForm : DXWindow {
        public EditStandardDetailStructureForm() {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            Closing += OnClosing;
        }

        /// <summary>
        /// Runs on every close, including the one set off by OkButtonClick setting DialogResult, so
        /// the true check keeps saved changes from being rejected.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e) {
            if (DialogResult == true) return;
            var model = DataContext as EditStandardDetailStructureViewModel;
            model?.RejectChanges();
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            var oldModel = e.OldValue as EditStandardDetailStructureViewModel;
            if (oldModel != null) {
                oldModel.DetailViewModelsUpdateBegun -= TreeControl.BeginDataUpdate;
                oldModel.DetailViewModelsUpdateEnded -= TreeControl.EndDataUpdate;
                // Ends an update the old model may have begun without ending, so the tree is not
                // left suspended.
                TreeControl.EndDataUpdate();
            }
            var newModel = e.NewValue as EditStandardDetailStructureViewModel;
            if (newModel != null) {
                newModel.DetailViewModelsUpdateBegun += TreeControl.BeginDataUpdate;
                newModel.DetailViewModelsUpdateEnded += TreeControl.EndDataUpdate;
            }
        }

        private void OkButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            var model = DataContext as EditStandardDetailStructureViewModel;
            if (model != null) {
                var comment = string.Format(Properties.Resources.AircraftCommands_EditStandardDetailStructure_Saving, model.RootObject);
                // A failed save leaves DialogResult unset, so the window stays open with the edits
                // still in place.
                if (!model.SaveChanges()) return;
            }
            DialogResult = true;
        }

        private void NameTemplate_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var model = DataContext as EditStandardDetailStructureViewModel;
            // A double-click runs the same edit command as the toolbar, and only when CanExecute
            // allows it.
            if (model != null && model.EditItemCommand.CanExecute(null))
                model.EditItemCommand.Execute(null);
        }

        // Expanding the tree and restoring the selection are queued on the GUI dispatcher,
        // so they run after the pending work of the refresh.
        private void AddRoutineTasksAtTheEndOfGuiTaskQueue(object sender, ItemClickEventArgs args) {
            Dispatcher.BeginInvoke((Action) TreeControl.View.ExpandAllNodes);
            Dispatcher.BeginInvoke((Action) TreeControlSelectionWorkaround);
        }

        private void TreeControlSelectionWorkaround() {
            // The list grows while it is walked, so every child appended is visited in turn: for
            // root A with children B and C, [A] becomes [A, B, C], then B's and C's children
            // follow.
            var allNodes = new List<TreeListNode>(TreeControl.View.Nodes);
            for (int i = 0; i < allNodes.Count; i++)
                allNodes.AddRange(allNodes[i].Nodes);

            var selectedViewModels = TreeControl.SelectedItems.OfType<IStandardStructureElementViewModel>().ToArray();
            // Reselects every node whose content is one of the view models that were selected.
            foreach (var n in allNodes.Where(n => selectedViewModels.Contains(n.Content as IStandardStructureElementViewModel)))
                TreeControl.SelectItem(n);
        }

        private void CollapseAllButton_ItemClick(object sender, ItemClickEventArgs e) {
            TreeControl.View.CollapseAllNodes();
            TreeControlSelectionWorkaround();
        }

        private void ExpandAllButton_ItemClick(object sender, ItemClickEventArgs e) {
            TreeControl.View.ExpandAllNodes();
            TreeControlSelectionWorkaround();
        }

        private void MainWindow_ContentRendered(object sender, EventArgs e) {

        }

        private void TreeListView_OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            // Sizes the columns to their content once the view has loaded.
            TreeControl.View.BestFitColumns();
        }
    }
}
