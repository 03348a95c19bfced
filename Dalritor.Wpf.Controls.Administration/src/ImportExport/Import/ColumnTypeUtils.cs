/*
 * Infers, for each column of imported data, which kinds of value its cells could be read as, and
 * stores the result as ColumnType flags in the column's extended properties under
 * TYPE_EXT_PROPERTY. EvaluateColumnTypes walks tables and columns and calls GetDataColumnType,
 * which narrows a ColumnType by clearing each flag a cell rules out. CanConvert later tests such a
 * value against a destination CLR type mapped through GetColumnType. GetCaption turns the flags
 * into a localized list for display.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Dalritor.Wpf.Controls.ImportExport.Import
{
    internal static class ColumnTypeUtils
    {
        public const string TYPE_EXT_PROPERTY = "ColumnType";
        public const string REF_PROPERTY_EXT_PROPERTY = "RefProperty";

        /// <summary>
        /// Maps a destination CLR type to one ColumnType value. short, int and long share one
        /// value, as do float, double and decimal, and any type not listed falls through to the
        /// last return.
        /// </summary>
        public static ColumnType GetColumnType(Type destType)
        {
            if (destType == typeof(short)
                || destType == typeof(int)
                || destType == typeof(long))
            {
                return ColumnType.Integer;
            }
            if (destType == typeof(float)
                || destType == typeof(double)
                || destType == typeof(decimal))
            {
                return ColumnType.ToDouble;
            }
            if (destType == typeof(bool))
            {
                return ColumnType.Boolean;
            }
            if (destType == typeof(DateTime))
            {
                return ColumnType.Date;
            }
            return ColumnType.ToString;
        }

        /// <summary>
        /// Tests whether the two flag sets share any bit. For example, a source of Integer | Double
        /// against typeof(long) maps to Integer, the intersection is nonzero, and the result is
        /// true.
        /// </summary>
        public static bool CanConvert(this ColumnType sourceColumnType, Type destType)
        {
            return (sourceColumnType & GetColumnType(destType)) != 0;
        }

        /// <summary>
        /// The result only loses flags as rows are read, so it is the intersection of what every
        /// counted cell allows. Null cells, blank strings and values of types not tested below
        /// leave it unchanged.
        /// </summary>
        private static ColumnType GetDataColumnType(DataColumn column, IEnumerable<DataRow> rows)
        {
            var columnType = ColumnType.ToString;
            foreach (var row in rows)
            {
                var value = row[column];
                if (value != null)
                {
                    if (value is string)
                    {
                        var str = value as string;
                        // Whitespace-only strings are skipped, so they never rule a type out. The
                        // TryParse overloads used here follow the current culture.
                        if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(str.Trim()))
                        {
                            int integerOut;
                            if (!Int32.TryParse(str, out integerOut))
                                columnType &= ~ColumnType.Integer;
                            double doubleOut;
                            if (!Double.TryParse(str, out doubleOut))
                                columnType &= ~ColumnType.Double;
                            DateTime dateTimeOut;
                            if (!DateTime.TryParse(str, out dateTimeOut))
                                columnType &= ~ColumnType.Date;
                            // Boolean survives only for the listed words compared in lower case:
                            // yes/no, their Russian forms, and true/false.
                            str = str.ToLower();
                            if (str != true.ToString() && str != false.ToString()
                                && str != "yes" && str != "no"
                                && str != "да" && str != "нет"
                                && str != "true" && str !="false")
                                columnType &= ~ColumnType.Boolean;
                        }
                    }
                    else if (value is int)
                    {
                        // Typed cells keep only the kinds that can hold them. For example, an int
                        // cell followed by a double cell leaves at most String | Double.
                        columnType &= ColumnType.String | ColumnType.Integer | ColumnType.Double;
                    }
                    else if (value is double || value is decimal)
                    {
                        columnType &= ColumnType.String | ColumnType.Double;
                    }
                    else if (value is bool)
                    {
                        columnType &= ColumnType.String | ColumnType.Boolean;
                    }
                    else if (value is DateTime)
                    {
                        columnType &= ColumnType.String | ColumnType.Date;
                    }
                }
            }
            return columnType;
        }

        public static void EvaluateColumnTypes(this DataSet dataSet)
        {
            foreach (DataTable dataTable in dataSet.Tables)
            {
                EvaluateColumnTypes(dataTable, dataTable.Rows.Cast<DataRow>());
            }
        }

        /// <summary>
        /// rows is enumerated once per column, so it must be re-enumerable, and it may be a subset
        /// of the table's rows. Any earlier value under the key is overwritten.
        /// </summary>
        public static void EvaluateColumnTypes(this DataTable dataTable, IEnumerable<DataRow> rows)
        {
            foreach (DataColumn column in dataTable.Columns)
            {
                column.ExtendedProperties[TYPE_EXT_PROPERTY] = GetDataColumnType(column, rows);
            }
        }

        private static void AppendCaption(StringBuilder stringBuilder, string caption)
        {
            if (stringBuilder.Length != 0)
                stringBuilder.Append(", ");
            stringBuilder.Append(caption);
        }

        /// <summary>
        /// Flags are listed in a fixed order (String, Integer, Double, Boolean, Date), joined with
        /// ", " and wrapped in "( " and " )". Integer | Date gives the integer caption, a comma,
        /// then the date caption inside the parentheses. No flags gives "(  )".
        /// </summary>
        public static string GetCaption(this ColumnType columnType)
        {
            var captionBuilder = new StringBuilder();
            if ((columnType & ColumnType.String) != 0)
                AppendCaption(captionBuilder, Resources.ColumnType_String);
            if ((columnType & ColumnType.Integer) != 0)
                AppendCaption(captionBuilder, Resources.ColumnType_Integer);
            if ((columnType & ColumnType.Double) != 0)
                AppendCaption(captionBuilder, Resources.ColumnType_Double);
            if ((columnType & ColumnType.Boolean) != 0)
                AppendCaption(captionBuilder, Resources.ColumnType_Boolean);
            if ((columnType & ColumnType.Date) != 0)
                AppendCaption(captionBuilder, Resources.ColumnType_Date);
            return string.Format("( {0} )", captionBuilder);
        }
    }
}
