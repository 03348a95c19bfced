/*
 * Converts a decimal hours value, whose two fractional digits hold minutes, to text of the form "H
 * ч MM мин", and parses such text back. Convert scales by 100 and splits off the last two digits.
 */
using System;
using System.Windows.Data;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class HoursWithoutSecondsDurationConverter : IValueConverter
    {
        private const string MINUTES_STR = " мин";
        private const string HOURS_STR = " ч ";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value shows only the two separators, and ConvertBack maps that text back to
            // null.
            if (value == null)
                return HOURS_STR + MINUTES_STR;
            string result = ((decimal) value * 100).ToString("F0");
            int resultLen = result.Length;
            result += MINUTES_STR;

            // Examples: 12.30 gives "1230", then "12 ч 30 мин"; 1.05 gives "1 ч 05 мин"; 0.45 has
            // only two digits, so a "0" hour is prefixed.
            result = resultLen > 2 ? result.Insert(result.Length - (MINUTES_STR.Length + 2), HOURS_STR) : "0" + HOURS_STR + result;
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value.ToString().Length == 0 || value.ToString() == HOURS_STR + MINUTES_STR)
                return null;
            string[] values = value.ToString().Replace(MINUTES_STR, string.Empty).Replace(HOURS_STR, ";").Replace(" ", string.Empty).Split(';');
            int hours, minutes;
            // A part that fails to parse is left at 0.
            int.TryParse(values[0], out hours);
            int.TryParse(values[1], out minutes);
            // Overflowing minutes carry into hours, so 75 minutes become 1 hour 15 minutes.
            if (minutes > 59)
            {
                hours += minutes / 60;
                minutes %= 60;
            }
            // Hours are capped at 500000.
            if (hours > 500000)
                hours = 500000;

            // Minutes go back into the fraction, so 12 h 30 min returns 12.30.
            return hours + minutes * 0.01M;
        }
    }
}
