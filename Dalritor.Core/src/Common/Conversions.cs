/*
 * Rounds a number to scale decimal places by formatting it with the invariant "F" specifier and
 * parsing the text back; for example ToDecimal(1.23456m, 2) formats "1.23" and returns 1.23.
 */
namespace Dalritor.Core.Common
{
    public static class Conversions
    {
        public static double ToDouble(double doubleNumber, int scale)
        {
            return double.Parse(doubleNumber.ToString("F" + scale, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(decimal value, int scale)
        {
            return decimal.Parse(value.ToString("F" + scale, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
