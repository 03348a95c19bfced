/*
 * Hosts a DevExpress grid for editing counters and their resources. It ties the grid view's
 * enabled state to the Enabled dependency property. Double-clicks on cells become commands of the
 * view model found in DataContext: a counter-name double-click runs the view model's EditCommand.
 * A resource double-click goes through one dispatcher that picks either an edit or an add command
 * of the current item for that resource kind. When the grid loads, column widths are fitted to the
 * content of all rows.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Controls.CountersAndResources
{
    public partial class EditCountersAndResourcesControl
    {
        /// <summary>
        /// Defaults to false, so the grid view starts disabled until a caller enables it.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.Register(nameof(Enabled), typeof(bool), typeof(EditCountersAndResourcesControl),
                new PropertyMetadata(false, OnEnabledChanged));

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (EditCountersAndResourcesControl) d;
            // The callback can run before InitializeComponent has created the named grid view, so
            // a null view is skipped here and the constructor copies the value across afterwards.
            if (control.GridControlView != null)
                control.GridControlView.IsEnabled = (bool) e.NewValue;
        }

        public EditCountersAndResourcesControl()
        {
            this.InitializeComponent();
            // The property-changed callback does not fire for the default value, so the initial
            // false has to be pushed to the grid view here.
            this.GridControlView.IsEnabled = this.Enabled;
        }

        public bool Enabled
        {
            get => (bool) this.GetValue(EnabledProperty);

            set
            {
                this.SetValue(EnabledProperty, value);
                // The dependency property is set directly by SetValue when bound or styled,
                // bypassing this setter; the property-changed callback keeps the grid view in step
                // in that case too.
                this.GridControlView.IsEnabled = value;
            }
        }

        /// <summary>
        /// При загрузке грида оптимизируем ширину его колонок
        /// </summary>
        private void GridControlLoaded(object sender, RoutedEventArgs e)
        {
            this.InvalidateGrid();
        }

        /// <summary>
        /// Оптимизируем ширину колонок грида
        /// </summary>
        private void InvalidateGrid()
        {
            // Rows area with AllRows mode measures cell content across every row rather than only
            // the rows on screen.
            this.GridControlView.BestFitArea = BestFitArea.Rows;
            this.GridControlView.BestFitMode = BestFitMode.AllRows;
            this.GridControlView.BestFitColumns();
        }

        private void EditBeforeFirstRepair_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.ResourceOnMouseDoubleClick(ResourceKind.BeforeFirstRepair);
        }

        private void EditBetweenRepair_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.ResourceOnMouseDoubleClick(ResourceKind.BetweenRepair);
        }

        private void EditAssigned_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.ResourceOnMouseDoubleClick(ResourceKind.Assigned);
        }

        private void EditGuaranteed_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.ResourceOnMouseDoubleClick(ResourceKind.Guarantee);
        }

        private void CounterName_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var viewModel = this.DataContext as EditCountersAndResourcesViewModel;
            // Nothing happens when DataContext is not this view model or EditCommand cannot
            // currently run.
            if (viewModel != null && viewModel.EditCommand.CanExecute(null))
                viewModel.EditCommand.Execute(null);
        }

        private void ResourceOnMouseDoubleClick(ResourceKind resourceKind)
        {
            var viewModel = this.DataContext as EditCountersAndResourcesViewModel;
            // Without a selected row there is no item whose commands could be run, so the
            // double-click is ignored.
            if (viewModel == null || viewModel.CurrentItem == null)
                return;

            var currentItem = viewModel.CurrentItem;

            System.Windows.Input.ICommand command = null;

            // Each kind takes its edit command when the item's matching Editable flag is true,
            // otherwise its add command. For example, Guarantee with GuaranteedEditable false runs
            // AddGuaranteedResourceCommand. Any kind not listed leaves command null.
            switch (resourceKind)
            {
                case ResourceKind.BeforeFirstRepair:
                    command = currentItem.BeforeFirstRepairEditable
                        ? currentItem.EditBeforeFirstRepairResourceCommand
                        : currentItem.AddBeforeFirstRepairResourceCommand;
                    break;
                case ResourceKind.BetweenRepair:
                    command = currentItem.BetweenRepairEditable
                        ? currentItem.EditBetweenRepairResourceCommand
                        : currentItem.AddBetweenRepairResourceCommand;
                    break;
                case ResourceKind.Assigned:
                    command = currentItem.AssignedEditable
                        ? currentItem.EditAssignedResourceCommand
                        : currentItem.AddAssignedResourceCommand;
                    break;
                case ResourceKind.Guarantee:
                    command = currentItem.GuaranteedEditable
                        ? currentItem.EditGuaranteedResourceCommand
                        : currentItem.AddGuaranteedResourceCommand;
                    break;
            }

            // A null command from the item or from an unlisted kind is skipped, and CanExecute is
            // checked first so that a command which is currently unavailable is not run.
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }

    }
}
