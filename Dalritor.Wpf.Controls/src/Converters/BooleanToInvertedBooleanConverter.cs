using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Inverts a boolean both ways. A value that is not a boolean is passed on unchanged.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BooleanToInvertedBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool boolean ? !boolean : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool boolean ? !boolean : value;
        }
    }
}
