/*
 * Lists every table of a source DataSet so one can be picked. It exposes the picked table's
 * default view for display and the table itself as the result.
 */
using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.Core;
using System.Data;
using System.Linq;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
    internal class ImportTableViewModel : ViewModelBase
    {
        private DataTableViewModel _selectedTable;

        public ImportTableViewModel(DataSet sourceDataSet)
        {
            Tables = new ObservableList<DataTableViewModel>(
                sourceDataSet.Tables.Cast<DataTable>().Select(t => new DataTableViewModel(t))
                );
            // First throws on a DataSet with no tables, so the source must hold at least one.
            SelectedTable = Tables.First();
        }

        public ObservableList<DataTableViewModel> Tables { get; }

        public DataTableViewModel SelectedTable
        {
            get => _selectedTable;
            // SelectedTableView is named as well, since it is derived from the selection.
            set => SetPropertyValue(ref _selectedTable, value, nameof(SelectedTable), nameof(SelectedTableView));
        }

        public DataView SelectedTableView => SelectedTable.Table.DefaultView;

        public DataTable ResultTable => SelectedTable.Table;
    }
}
