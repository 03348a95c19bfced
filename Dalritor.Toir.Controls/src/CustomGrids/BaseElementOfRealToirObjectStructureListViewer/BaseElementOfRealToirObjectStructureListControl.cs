/*
 * Builds, in code, a view with a combo box of counter kinds placed above a read-only grid of
 * structure elements. Both controls bind by property name to the DataContext, which the viewer
 * sets to the list view model after construction. Choosing a kind in the combo box writes
 * SelectedCounter back to the view model, and the grid follows the Rows collection that the view
 * model refills. The column helper can also tie each cell's background to a second property of the
 * same row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Dalritor.Toir.Controls.CustomGrids.BaseElementOfRealToirObjectStructureListViewer
{
    /// <summary>
    /// View of the structure elements list: the counter kind to show and the rows of that kind.
    /// </summary>
    public class BaseElementOfRealToirObjectStructureListControl : UserControl
    {
        public BaseElementOfRealToirObjectStructureListControl()
        {
            var counters = new ComboBox { Margin = new Thickness(2), MinWidth = 200, HorizontalAlignment = HorizontalAlignment.Left };
            // These bindings have no Source, so they resolve against whatever DataContext the
            // control gets later.
            counters.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(BaseElementOfRealToirObjectStructureListViewModel.Counters)));
            // The selection binding is two-way, so the user's choice reaches SelectedCounter,
            // whose setter refilters Rows.
            counters.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(BaseElementOfRealToirObjectStructureListViewModel.SelectedCounter)) { Mode = BindingMode.TwoWay });

            // With AutoGenerateColumns off, only the columns added below appear, and in this
            // order; IsReadOnly stops rows from being edited in place.
            var grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(BaseElementOfRealToirObjectStructureListViewModel.Rows)));
            AddColumn(grid, "Папка", nameof(BaseElementOfRealToirObjectStructureViewModel.Folder));
            AddColumn(grid, "№ в папке", nameof(BaseElementOfRealToirObjectStructureViewModel.NumberInFolder));
            AddColumn(grid, "Наименование", nameof(BaseElementOfRealToirObjectStructureViewModel.NameRus));
            AddColumn(grid, "Размещение", nameof(BaseElementOfRealToirObjectStructureViewModel.Placement));
            AddColumn(grid, "Чертёжный номер", nameof(BaseElementOfRealToirObjectStructureViewModel.DrawingNumber));
            AddColumn(grid, "Серийный номер", nameof(BaseElementOfRealToirObjectStructureViewModel.SerialNumber));
            AddColumn(grid, "Входит в состав", nameof(BaseElementOfRealToirObjectStructureViewModel.ParentObjectName));
            AddColumn(grid, "Наработка ППР", nameof(BaseElementOfRealToirObjectStructureViewModel.TotalPpr));
            AddColumn(grid, "Наработка СНЭ", nameof(BaseElementOfRealToirObjectStructureViewModel.TotalSne));
            // Only the two remainder columns pass a fourth argument, so only their cells get a
            // background bound to the row.
            AddColumn(grid, "Остаток ППР", nameof(BaseElementOfRealToirObjectStructureViewModel.RemainderPpr), nameof(BaseElementOfRealToirObjectStructureViewModel.RemainderPprBrush));
            AddColumn(grid, "Остаток СНЭ", nameof(BaseElementOfRealToirObjectStructureViewModel.RemainderSne), nameof(BaseElementOfRealToirObjectStructureViewModel.RemainderSneBrush));
            AddColumn(grid, "Ед. изм.", nameof(BaseElementOfRealToirObjectStructureViewModel.UnitOfMeasure));

            // A DockPanel fills its last child by default, so the grid, added after the combo box
            // docked at the top, takes the rest of the space.
            var root = new DockPanel();
            DockPanel.SetDock(counters, Dock.Top);
            root.Children.Add(counters);
            root.Children.Add(grid);
            Content = root;
        }

        public string ControlId { get; set; }

        public string ControlTitle { get; set; }

        /// <summary>
        /// Adds a text column bound to path on the row item. A null backgroundPath leaves the
        /// grid's default cell style. Otherwise a new DataGridCell style binds Background to that
        /// path.
        /// </summary>
        private static void AddColumn(DataGrid grid, string header, string path, string backgroundPath = null)
        {
            var column = new DataGridTextColumn { Header = header, Binding = new Binding(path) };
            if (backgroundPath != null)
            {
                // The remainder cell is painted with the row's brush (red when used up, yellow
                // when nearly).
                var cellStyle = new Style(typeof(DataGridCell));
                // A binding inside a cell style resolves against the cell's DataContext, which is
                // the row view model, so each row supplies its own brush.
                cellStyle.Setters.Add(new Setter(Control.BackgroundProperty, new Binding(backgroundPath)));
                column.CellStyle = cellStyle;
            }

            grid.Columns.Add(column);
        }
    }
}
