/*
 * Two-way converter between a boolean and the words held in YES and NO; any value that is not a
 * boolean converts to null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Shows a boolean as "Да" or "Нет"; null shows as empty text.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(string))]
    public class BooleanToYesNoConverter : IValueConverter
    {
        private const string YES = "Да";
        private const string NO = "Нет";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolean)
                return boolean ? YES : NO;

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // Text is matched ignoring case under the current culture; any other text, or a value
            // that is not a string, converts back to null.
            if (string.Equals(text, YES, StringComparison.CurrentCultureIgnoreCase))
                return true;
            if (string.Equals(text, NO, StringComparison.CurrentCultureIgnoreCase))
                return false;

            return null;
        }
    }
}
