/*
 * Loads XML with a fixed nesting: each grandchild of the root element becomes a table named by its
 * local name. Each child of that element becomes a row whose attributes supply column names and
 * values. Same-named elements merge into one DataTable, and columns are added as first seen, so
 * rows without an attribute leave that column empty.
 */
using System;
using System.Data;
using System.Xml;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    internal class XmlFrom1S77DataProvider : BaseFileDataProvider
    {
        public XmlFrom1S77DataProvider(string fileName)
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

                // Document children also include the XML declaration and comments, which have no
                // children, so the inner loops skip them.
                foreach (XmlNode base1C in document.ChildNodes)
                {
                    foreach (XmlNode metaData in base1C.ChildNodes)
                    {
                        foreach (XmlNode data in metaData.ChildNodes)
                        {
                            if (!resultDataSet.Tables.Contains(data.LocalName))
                            {
                                resultDataSet.Tables.Add(data.LocalName);
                            }
                            DataTable resultTable = resultDataSet.Tables[data.LocalName];

                            foreach (XmlNode record in data.ChildNodes)
                            {
                                // A record with no attributes still adds an empty row.
                                foreach (XmlAttribute field in record.Attributes)
                                {
                                    if (!resultTable.Columns.Contains(field.LocalName))
                                    {
                                        resultTable.Columns.Add(field.LocalName);
                                    }
                                }

                                DataRow rowData = resultTable.NewRow();

                                foreach (XmlAttribute field in record.Attributes)
                                {
                                    // Local names are used, so prefixes are dropped and two
                                    // attributes differing only by prefix share one column, the
                                    // later value winning.
                                    rowData[field.LocalName] = field.Value;
                                }

                                resultTable.Rows.Add(rowData);
                            }
                        }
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
