/*
 * Holds one literal value and renders it as SQL text. Null, integers, enums, decimals, doubles,
 * booleans and colors are written inline, while dates, strings and other values go through the
 * writer's GetConstantName.
 */
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlConstant : SqlStatement
    {
        public object Value { get; private set; }

        public SqlConstant(object value)
        {
            Value = value;
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            string res = InternalWrite(sqlWriter);

            return (SurroundWithBrackets && !string.IsNullOrEmpty(res))
                ? ($@"({res})")
                : res;
        }

        private string InternalWrite(ISqlWriter sqlWriter)
        {
            if (Value == null)
                return "null";

            if (Value is DateTime)
            {
                var val = (DateTime)Value;
                // The date is formatted with the Russian culture, so the text does not depend on
                // the current thread culture.
                return sqlWriter.GetConstantName(
                    Convert.ToString(val, new CultureInfo("ru"))
                    );
            }

            // An enum is written as its number; one whose value does not fit an int makes
            // Convert.ToInt32 throw OverflowException.
            if (Value is Enum) // Вообще держать только логическое значение, во всех случаях
                return Convert.ToInt32(Value).ToString(CultureInfo.InvariantCulture);

            if (Value is int || Value is long)// если делать иначе, теряется точность
                return Value.ToString();

            if (Value is decimal)
            {
                // The invariant culture keeps the dot as separator, and a trailing dot is added
                // when there is none: 5m gives "5.", while 2.50m stays "2.50".
                var str = ((decimal)Value).ToString(CultureInfo.InvariantCulture);
                return str.Contains(".") ? str : str + ".";
            }

            if (Value is double)
            {
                var str = ((double)Value).ToString(CultureInfo.InvariantCulture);
                return str.Contains(".") ? str : str + ".";
            }

            if (Value is bool)
                return (bool)Value ? " 1 " : " 0 ";

            if (Value is string)
            {
                var paramVal = Value.ToString();
                // Single quotes are doubled before the text reaches the writer, so it's becomes
                // it''s.
                paramVal = paramVal.Replace("'", "''");
                return sqlWriter.GetConstantName(paramVal);
            }

            // A color becomes its ARGB integer, e.g. Color.White gives -1.
            if (Value is Color)
                return ((Color)Value).ToArgb().ToString();

            return sqlWriter.GetConstantName(Value.ToString());
        }

        public override bool CanReturnNull()
        {
            return Value == null;
        }
    }
}
