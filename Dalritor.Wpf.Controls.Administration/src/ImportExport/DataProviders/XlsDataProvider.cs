/*
 * Reads an Excel workbook through Aspose.Cells into a DataSet with one DataTable per visible
 * worksheet, named after the sheet. Each table covers the sheet from the first row and column up
 * to MaxDataRow and MaxDataColumn, with columns named "1", "2" and so on. String cell values are
 * trimmed, and other values are stored as they are. GetColumn turns a 1-based column number into
 * spreadsheet letters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Aspose.Cells;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    internal class XlsDataProvider : BaseFileDataProvider
    {
        public bool IsAdditionalInfo { private get; set; }
        public bool IsCaptions { private get; set; }

        public XlsDataProvider(string fileName)
            : base(fileName)
        {
        }

        protected override DataSet InternalLoadData()
        {
            try
            {
                var resultDataSet = new DataSet();
                // FileShare.ReadWrite lets the workbook be read while another program still has it
                // open for writing.
                using (FileStream stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var wb = new Workbook(stream);
                    foreach (Worksheet worksheet in wb.Worksheets)
                    {
                        if (worksheet.IsVisible)
                        {
                            DataTable dt = new DataTable(worksheet.Name);
                            resultDataSet.Tables.Add(dt);

                            // Both loops start at index 0, so leading empty rows and columns are
                            // kept as empty cells.
                            for (int j = 0; j <= worksheet.Cells.MaxDataColumn; j++)
                            {
                                dt.Columns.Add((j + 1).ToString());
                            }

                            for (int i = 0; i <= worksheet.Cells.MaxDataRow; i++)
                            {
                                DataRow row = dt.NewRow();
                                for (int j = 0; j <= worksheet.Cells.MaxDataColumn; j++)
                                {
                                    object value = worksheet.Cells[i, j].Value;
                                    if (value is string)
                                    {
                                        value = ((string)value).Trim();
                                    }
                                    row[(j + 1).ToString()] = value;

                                }

                                dt.Rows.Add(row);
                            }
                        }
                    }
                    return resultDataSet;
                }

            }
            catch (Exception e)
            {
                throw new ImportExportException($"{Resources.Error_XLS}{e.Message}");
            }
        }

        /// <summary>
        /// Uses bijective base 26, where the decrement before each step maps 1 to 26 onto A to Z.
        /// So 26 gives Z and 27 gives AA, while zero or a negative number gives an empty string.
        /// </summary>
        public static string GetColumn(int column)
        {
            var s = "";
            while (column > 0)
            {
                column--;
                s = ((char)(column % 26 + 65)) + s;
                column = column / 26;
            }

            return s;
        }

        /// <summary>
        /// Maps pivot functions to Aspose consolidation functions, with entries only for Sum, Count
        /// and Average.
        /// </summary>
        private static readonly Dictionary<PivotTableFunctionType, ConsolidationFunction> _functionMap = new Dictionary<PivotTableFunctionType, ConsolidationFunction>
        {
            {PivotTableFunctionType.Sum, ConsolidationFunction.Sum},
            {PivotTableFunctionType.Count, ConsolidationFunction.Count},
            {PivotTableFunctionType.Average, ConsolidationFunction.Average}
        };
    }
}
