/*
 * Loads tables from XML in which each table element carries a name attribute and holds rows whose
 * children name their column in a column attribute. Table elements anywhere in the document are
 * collected, and ones with the same name merge into one DataTable. Columns are added as they first
 * appear, so a row lacking a column leaves it empty. Values are stored as their inner text.
 */
using System;
using System.Data;
using System.Xml;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    internal class XmlDataProvider : BaseFileDataProvider
    {
        public const string TABLE_TAG = "table";
        public const string TABLE_NAME_ATTRIBUTE = "name";
        public const string ROW_TAG = "row";
        public const string VALUE_TAG = "value";
        public const string VALUE_COLUMN_ATTRIBUTE = "column";

        public XmlDataProvider(string fileName)
            : base(fileName)
        {
        }

        protected override DataSet InternalLoadData()
        {
            try
            {
                var resultDataSet = new DataSet();
                var document = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                document.XmlResolver = null;
                document.Load(FileName);

                foreach (XmlNode table in document.GetElementsByTagName(TABLE_TAG))
                {
                    var tableName = table.Attributes[TABLE_NAME_ATTRIBUTE].Value;

                    if (!resultDataSet.Tables.Contains(tableName))
                    {
                        resultDataSet.Tables.Add(tableName);
                    }
                    DataTable resultTable = resultDataSet.Tables[tableName];

                    // Every child of a table is treated as a row and every child of a row as a
                    // value, whatever its tag. A child without a column attribute throws and fails
                    // the whole import.
                    foreach (XmlNode row in table.ChildNodes)
                    {
                        foreach (var value in row.ChildNodes)
                        {
                            var columnName = ((XmlNode)value).Attributes[VALUE_COLUMN_ATTRIBUTE].Value;

                            if (!resultTable.Columns.Contains(columnName))
                            {
                                resultTable.Columns.Add(columnName);
                            }
                        }

                        DataRow rowData = resultTable.NewRow();

                        foreach (XmlNode value in row.ChildNodes)
                        {
                            var columnName = value.Attributes[VALUE_COLUMN_ATTRIBUTE].Value;
                            // If a column repeats within one row, the last value wins.
                            rowData[columnName] = value.InnerText;
                        }

                        resultTable.Rows.Add(rowData);

                    }
                }

                return resultDataSet;
            }
            catch (Exception e)
            {
                throw new ImportExportException($"{Resources.Error_XML}{e.Message}");
            }
        }
    }
}
