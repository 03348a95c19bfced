using System.Windows.Controls;
using System.Windows.Data;

namespace Dalritor.Toir.Controls.CustomGrids.ShowHistoricalWorkingTimeRuntimeViewer
{
    /// <summary>
    /// View of the historical working time of an object: one row per flight, one column per field
    /// the view model lists (the set of columns depends on the object's counters).
    /// </summary>
    public class ShowHistoricalWorkingTimeControl : UserControl
    {
        private readonly DataGrid _grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };

        public ShowHistoricalWorkingTimeControl()
        {
            _grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ShowHistoricalWorkingTimeViewModel.FlightRows)));
            Content = _grid;
            DataContextChanged += (sender, e) => RebuildColumns(e.NewValue as ShowHistoricalWorkingTimeViewModel);
        }

        public string ControlId { get; set; }

        public string ControlTitle { get; set; }

        private void RebuildColumns(ShowHistoricalWorkingTimeViewModel viewModel)
        {
            _grid.Columns.Clear();
            if (viewModel == null)
            {
                return;
            }

            // The rows are dynamic objects keyed by the columns' field names.
            foreach (var column in viewModel.Columns)
            {
                _grid.Columns.Add(new DataGridTextColumn { Header = column.Title, Binding = new Binding(column.FieldName) });
            }

            _grid.FrozenColumnCount = 0;
            foreach (var column in viewModel.Columns)
            {
                if (!column.IsFixed)
                {
                    break;
                }

                _grid.FrozenColumnCount++;
            }
        }
    }
}
