/*
 * Shows a decimal of hours written as H.MMSS as text with hour, minute and second labels, and
 * parses such text back into the same decimal form.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class HoursDurationConverter : IValueConverter
    {
        private const string SECONDS_STR = " сек";
        private const string MINUTES_STR = " мин ";
        private const string HOURS_STR = " ч ";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return HOURS_STR + MINUTES_STR + SECONDS_STR;
            // Scaling by 10000 puts minutes and seconds in the last four digits: 1.3045 gives
            // 13045, so the minutes label goes before 45 and the hours label before 30; missing
            // units are written as 0.
            string result = ((decimal)value * 10000).ToString("F0");
            int resultLen = result.Length;
            result += SECONDS_STR;
            result = resultLen > 2 ? result.Insert(result.Length - (SECONDS_STR.Length + 2), MINUTES_STR) : "0" + MINUTES_STR + result;
            result = resultLen > 4 ? result.Insert(result.Length - (SECONDS_STR.Length + 2 + MINUTES_STR.Length + 2), HOURS_STR) : "0" + HOURS_STR + result;
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.ToString().Length == 0 || value.ToString() == HOURS_STR + MINUTES_STR + SECONDS_STR)
                return null;
            // Labels become separators and spaces are dropped, so the text for 1 h 30 min 45 s
            // splits into 1, 30 and 45; a part that fails to parse counts as 0.
            string[] values = value.ToString().Replace(SECONDS_STR, string.Empty).Replace(MINUTES_STR, ";").Replace(HOURS_STR, ";").Replace(" ", string.Empty).Split(';');
            int hours, minutes, seconds;
            int.TryParse(values[0], out hours);
            int.TryParse(values[1], out minutes);
            int.TryParse(values[2], out seconds);
            // Overflow carries upward, so 75 seconds become 1 minute 15 seconds.
            if (seconds > 59)
            {
                minutes += seconds / 60;
                seconds %= 60;
            }
            if (minutes > 59)
            {
                hours += minutes / 60;
                minutes %= 60;
            }
            if (hours > 500000)
                hours = 500000;

            return hours + minutes * 0.01M + seconds * 0.0001M;
        }
    }
}
