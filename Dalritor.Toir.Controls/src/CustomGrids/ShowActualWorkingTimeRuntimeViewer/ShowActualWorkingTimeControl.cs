/*
 * Builds a two-grid view in code: the upper grid lists counters with their resources, totals and
 * remainders, and a guarantee grid docked at the bottom lists guarantee resource, total and
 * remainder. Both grids use the same row type, taken from two different collections of the same
 * view model and bound by name through the DataContext. A DataContextChanged handler decides the
 * guarantee grid's visibility from the new context each time that context is replaced.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dalritor.Toir.Controls.CustomGrids.ShowActualWorkingTimeRuntimeViewer
{
    /// <summary>
    /// View of the actual working time of an object: the counters with their resources, totals
    /// and remainders, and below them the guarantee data when the view model has any to show.
    /// </summary>
    public class ShowActualWorkingTimeControl : UserControl
    {
        /// <summary>
        /// Kept as a field because the DataContextChanged handler changes its visibility after
        /// construction.
        /// </summary>
        private readonly DataGrid _guaranteeGrid;

        public ShowActualWorkingTimeControl()
        {
            // Each column binds to a display-ready string property of the row, so no formatting is
            // done in this control.
            var mainGrid = CreateGrid(nameof(ShowActualWorkingTimeViewModel.ItemsSource));
            AddColumn(mainGrid, "Счётчик", nameof(ActualWorkingTimeWithResourcesViewModel.Name));
            AddColumn(mainGrid, "Назначенный ресурс", nameof(ActualWorkingTimeWithResourcesViewModel.AssignedResourceString));
            AddColumn(mainGrid, "Ресурс до первого ремонта / межремонтный", nameof(ActualWorkingTimeWithResourcesViewModel.BeforeFirstOrBetweenRepairResourceString));
            AddColumn(mainGrid, "Наработка СНЭ", nameof(ActualWorkingTimeWithResourcesViewModel.TotalSneString));
            AddColumn(mainGrid, "Наработка ППР", nameof(ActualWorkingTimeWithResourcesViewModel.TotalPprString));
            AddColumn(mainGrid, "Остаток СНЭ", nameof(ActualWorkingTimeWithResourcesViewModel.RemainingSneString));
            AddColumn(mainGrid, "Остаток ППР", nameof(ActualWorkingTimeWithResourcesViewModel.RemainingPprString));

            _guaranteeGrid = CreateGrid(nameof(ShowActualWorkingTimeViewModel.GuaranteedItemsSource));
            AddColumn(_guaranteeGrid, "Счётчик", nameof(ActualWorkingTimeWithResourcesViewModel.Name));
            AddColumn(_guaranteeGrid, "Гарантийный ресурс", nameof(ActualWorkingTimeWithResourcesViewModel.GuaranteeResourceString));
            AddColumn(_guaranteeGrid, "Наработка по гарантии", nameof(ActualWorkingTimeWithResourcesViewModel.TotalGuaranteeString));
            AddColumn(_guaranteeGrid, "Остаток по гарантии", nameof(ActualWorkingTimeWithResourcesViewModel.RemainingGuaranteeString));

            var root = new DockPanel();
            // The guarantee grid is docked to the bottom and added before the main grid. The main
            // grid, as the last child, then fills the space above it.
            DockPanel.SetDock(_guaranteeGrid, Dock.Bottom);
            root.Children.Add(_guaranteeGrid);
            root.Children.Add(mainGrid);
            Content = root;

            // Visibility is evaluated only when the DataContext changes; a later change of
            // ShowGuaranteeData on the same view model does not toggle the grid here. Before any
            // DataContext is set, the grid keeps the default Visible.
            DataContextChanged += (sender, e) =>
            {
                var viewModel = e.NewValue as ShowActualWorkingTimeViewModel;
                // A null context, or one of another type, collapses the guarantee grid; it is
                // shown only when the view model asks for guarantee data.
                _guaranteeGrid.Visibility = viewModel != null && viewModel.ShowGuaranteeData ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        public string ControlId { get; set; }

        public string ControlTitle { get; set; }

        /// <summary>
        /// Creates a read-only grid without generated columns, so its columns come only from
        /// AddColumn; ItemsSource binds by path to the DataContext.
        /// </summary>
        private static DataGrid CreateGrid(string itemsSourcePath)
        {
            var grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(itemsSourcePath));
            return grid;
        }

        private static void AddColumn(DataGrid grid, string header, string path)
        {
            grid.Columns.Add(new DataGridTextColumn { Header = header, Binding = new Binding(path) });
        }
    }
}
