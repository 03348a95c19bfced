/*
 * Shows a duration stored as a decimal of the form years + months × 0.01 + days × 0.0001 as text
 * with year, month and day labels, and parses that text back. For example, 2.0315 is shown as 2
 * years, 03 months, 15 days. A null value is shown as the three labels with no numbers.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{

    [ValueConversion(typeof(decimal), typeof(string))]
    public class YearsDurationConverter : IValueConverter
    {
        private const string DAYS_STR = " дней";
        private const string MONTHS_STR = " месяцев ";
        private const string YEARS_STR = " лет ";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return YEARS_STR + MONTHS_STR + DAYS_STR;
            // The digits are read as years, then two month digits, then two day digits. Any digits
            // past the fourth decimal place are rounded off by F0.
            string result = ((decimal)value * 10000).ToString("F0");
            int resultLen = result.Length;
            result += DAYS_STR;
            // Each label is inserted a fixed number of characters from the end. For example,
            // 2.0315 becomes "20315", so the month label goes before "15" and the year label goes
            // before "03".
            result = resultLen <= 2 ? "0" + MONTHS_STR + result : result.Insert(result.Length - (DAYS_STR.Length + 2), MONTHS_STR);
            result = resultLen <= 4 ? "0" + YEARS_STR + result : result.Insert(result.Length - (DAYS_STR.Length + 2 + MONTHS_STR.Length + 2), YEARS_STR);
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.ToString().Length == 0 || value.ToString() == YEARS_STR + MONTHS_STR + DAYS_STR)
                return null;
            // The year and month labels become ';' before the spaces are removed, because the
            // labels themselves contain spaces. For example, "2 лет 03 месяцев 15 дней" becomes
            // "2;03;15".
            string[] values = value.ToString().Replace(YEARS_STR, ";").Replace(MONTHS_STR, ";").Replace(DAYS_STR, string.Empty).Replace(" ", string.Empty).Split(';');
            int years = 0;
            decimal monthes = 0;
            decimal days = 0;
            if (values[2].Length > 0)
                days = int.Parse(values[2]);
            if (values[1].Length > 0)
                monthes = int.Parse(values[1]);
            if (values[0].Length > 0)
                years = int.Parse(values[0]);

            // Each part is capped to the width it has in the decimal: two digits for days and
            // months, and three for years.
            if (days > 99)
                days = 99;
            if (monthes > 99)
                monthes = 99;
            if (years > 999)
                years = 999;

            return years + monthes * 0.01M + days * 0.0001M;
        }
    }
}
