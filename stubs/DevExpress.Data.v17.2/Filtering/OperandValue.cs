// Stand-in for DevExpress.Data.Filtering.OperandValue (DevExpress 17.2, not served here):
// a constant in criteria text: a number, 'text', #date#, True/False or Null.
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value)
        {
            Value = value;
        }

        public object Value { get; }

        internal override int Precedence => CriteriaPrecedence.Primary;

        public override string ToString()
        {
            switch (Value)
            {
                case null:
                    return "Null";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case bool flag:
                    return flag ? "True" : "False";
                case DateTime date:
                    return "#" + date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case decimal number:
                    return number.ToString(CultureInfo.InvariantCulture) + "m";
                case double number:
                    string doubleText = number.ToString("R", CultureInfo.InvariantCulture);
                    return doubleText.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? doubleText + ".0" : doubleText;
                case float number:
                    return number.ToString("R", CultureInfo.InvariantCulture) + "f";
                case long number:
                    return number.ToString(CultureInfo.InvariantCulture) + "L";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "'" + Value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
