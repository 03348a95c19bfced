/*
 * Wraps a DataTable as a view model whose ToString returns the table name, so list controls show
 * that name.
 */
using Dalritor.Wpf.Controls.Core;
using System.Data;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
    internal class DataTableViewModel : ViewModelBase
    {
        public DataTableViewModel(DataTable table)
        {
            Table = table;
        }

        public DataTable Table { get; }

        public override string ToString()
        {
            return Table.TableName;
        }
    }
}
