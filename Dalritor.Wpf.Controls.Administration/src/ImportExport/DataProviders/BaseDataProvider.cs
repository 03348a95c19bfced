/*
 * Loads import data through the subclass's InternalLoadData, then drops every table that has no
 * rows before returning the set.
 */
using System.Data;
namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    internal abstract class BaseDataProvider
    {
        public DataSet LoadData()
        {
            DataSet ds = InternalLoadData();
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                if (ds.Tables[i].Rows.Count == 0)
                {
                    ds.Tables.RemoveAt(i);
                    // Step back so the table that shifted into slot i is checked as well.
                    i--;
                }
            }
            return ds;
        }
        public abstract void CheckImportParameters();
        protected abstract DataSet InternalLoadData();
        public abstract void CheckExportParameters(bool optionsEditor);
    }
}
