/*
 * Imports a text file as one DataTable named after the file, in one of two modes chosen at
 * construction. Lines are either split on the first character of the separator string or cut at
 * fixed character positions. Columns are named "1", "2" and so on, and all values are strings. In
 * separator mode, separators inside double-quoted fragments are hidden behind a placeholder before
 * splitting and restored afterwards. The check methods validate only the settings the chosen mode
 * needs, and read or parse errors are rethrown as ImportExportException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    internal class TextDataProvider : BaseFileDataProvider
    {
        /// <summary>
        /// Stands in for a quoted separator during splitting; any literal occurrence of this text
        /// in the file is also turned into the separator afterwards.
        /// </summary>
        private const string SEPARATOR_TEMP_REPLACER = "<Sep>";
        private readonly bool _isSeparators;
        private readonly string _separator;
        /// <summary>
        /// Cut positions for import, each the start offset of the next column; lengths are taken as
        /// position minus previous position, so the list must ascend.
        /// </summary>
        private readonly List<int> _fixedSizeData;
        /// <summary>
        /// Width checked only by export validation; import cuts by _fixedSizeData.
        /// </summary>
        private readonly int _fixedSize;

        public TextDataProvider(string fileName, bool isSeparators, string separator, List<int> fixedSizeData, int fixedSize)
            : base(fileName)
        {
            _isSeparators = isSeparators;
            _separator = separator;
            _fixedSizeData = fixedSizeData;
            _fixedSize = fixedSize;
        }

        public override void CheckImportParameters()
        {
            base.CheckImportParameters();
            if (_isSeparators)
            {
                if (String.IsNullOrEmpty(_separator))
                {
                    throw new ImportExportException(Resources.Error_SeparatorIsNotSpecified);
                }
            }
            else
            {
                // An empty list passes and yields a single column holding each whole line.
                if (_fixedSizeData == null)
                {
                    throw new ImportExportException(Resources.Error_FixedSizeDataNotSpecified);
                }
            }
        }

        public override void CheckExportParameters(bool optionsEditor)
        {
            base.CheckExportParameters(optionsEditor);
            if (_isSeparators)
            {
                if (String.IsNullOrEmpty(_separator))
                {
                    throw new ImportExportException(Resources.Error_SeparatorIsNotSpecified);
                }
            }
            else
            {
                if (_fixedSize <= 0)
                {
                    throw new ImportExportException(Resources.Error_FixedSizeDataNotSpecified);
                }
            }
        }

        private DataSet GetSeparatorData()
        {
            try
            {
                // Only the first character of the separator string is used.
                char separator = _separator[0];
                DataSet resultDataSet = new DataSet();
                DataTable resultDataTable = resultDataSet.Tables.Add(Path.GetFileNameWithoutExtension(FileName));
                List<string> lines = new List<string>();
                using (StreamReader reader = new StreamReader(FileName))
                {
                    while (!reader.EndOfStream)
                    {
                        lines.Add(reader.ReadLine());
                    }
                }
                // The column count is the largest number of separators on any line plus one,
                // counted on the raw line, so separators inside quotes count too.
                int maxColumnCount = 0;
                foreach (string line in lines)
                {
                    int count = 1;
                    foreach (char c in line)
                    {
                        if (c == separator)
                        {
                            count++;
                        }
                    }
                    maxColumnCount = Math.Max(maxColumnCount, count);
                }
                for (int i = 0; i < maxColumnCount; i++)
                {
                    resultDataTable.Columns.Add((i + 1).ToString());
                }
                char[] delimiter = new char[1] { separator };
                foreach (string line in lines)
                {
                    // Quoted separators become the placeholder first so Split does not break
                    // inside them.
                    string preparedLine = ProcessTextInQuotes(line);
                    DataRow row = resultDataTable.NewRow();
                    string[] data = preparedLine.Split(delimiter);
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Fragments keep their quote characters; only the placeholder is turned
                        // back into the separator.
                        row[(i + 1).ToString()] = data[i].Replace(SEPARATOR_TEMP_REPLACER, separator.ToString(CultureInfo.InvariantCulture));
                    }
                    resultDataTable.Rows.Add(row);
                }

                return resultDataSet;
            }
            catch (Exception e)
            {
                throw new ImportExportException($"{Resources.Error_ImportTXT}{e.Message}");
            }
        }

        /// <summary>
        /// Splits the line on double quotes; fragments at even 1-based positions lay between a
        /// quote pair, so their separators become the placeholder and the quotes are put back
        /// around them. Example with ';': a;"b;c";d splits into a;, b;c and ;d, giving
        /// a;"b&lt;Sep&gt;c";d.
        /// </summary>
        private string ProcessTextInQuotes(string sourceText)
        {
            var result = new StringBuilder();
           
            if (sourceText.Contains("\""))
            {
                var fragments = sourceText.Split('\"');
                int index = 0;
                foreach (var fragment in fragments)
                {
                    index++;

                    if (fragment.Contains(_separator[0]))
                    {
                        if (index % 2 == 0)
                        {
                            result.Append('\"');
                            result.Append(fragment.Replace(_separator[0].ToString(CultureInfo.InvariantCulture), SEPARATOR_TEMP_REPLACER));
                            result.Append('\"');
                        }
                        else
                        {
                            result.Append(fragment);
                        }
                    }
                    else
                    {
                        if (index % 2 == 0)
                        {
                            result.Append('\"');
                            result.Append(fragment);
                            result.Append('\"');
                        }
                        else
                        {
                            result.Append(fragment);
                        }
                    }
                }

                return result.ToString();
            }

            return sourceText;
        }

        private DataSet GetFixedSizeData()
        {
            try
            {
                DataSet resultDataSet = new DataSet();
                DataTable resultDataTable = resultDataSet.Tables.Add(Path.GetFileNameWithoutExtension(FileName));
                List<string> lines = new List<string>();
                using (StreamReader reader = new StreamReader(FileName))
                {
                    while (!reader.EndOfStream)
                    {
                        lines.Add(reader.ReadLine());
                    }
                }
                // There is one more column than there are cut positions, and it holds the text
                // after the last position. Example: positions 3 and 7 on "abcdefghij" give abc,
                // defg and hij.
                int columnCount = _fixedSizeData.Count + 1;
                for (int i = 0; i < columnCount; i++)
                {
                    resultDataTable.Columns.Add((i + 1).ToString());
                }
                foreach (string line in lines)
                {
                    DataRow row = resultDataTable.NewRow();
                    var cur = 0;
                    int index;
                    for (index = 0; index < _fixedSizeData.Count; index++)
                    {
                        // A position at or past the line end stops cutting; the rest of the line
                        // then goes into the column at the stopping index, and later columns stay
                        // empty. Example: positions 3 and 7 on "abcde" give abc, then de in column
                        // 2.
                        if (_fixedSizeData[index] >= line.Length)
                        {
                            break;
                        }
                        row[(index + 1).ToString()] = line.Substring(cur, _fixedSizeData[index] - cur);
                        cur = _fixedSizeData[index];
                    }
                    // cur only moves to positions below the line length, so this is false only for
                    // an empty line, which yields a row of empty columns.
                    if (cur < line.Length)
                    {
                        row[(index + 1).ToString()] = line.Substring(cur);
                    }
                    resultDataTable.Rows.Add(row);
                }

                return resultDataSet;
            }
            catch (Exception e)
            {
                throw new ImportExportException($"{Resources.Error_ImportTXT}{e.Message}");
            }
        }

        protected override DataSet InternalLoadData()
        {
            if (_isSeparators)
            {
                return GetSeparatorData();
            }
            else
            {
                return GetFixedSizeData();
            }
        }
    }
}
