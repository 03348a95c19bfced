using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct.Reflection;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Converts a list item number between its stored form (zero-padded items joined by ".", e.g.
    /// "001.012") and its display form (items joined by the property's separator, e.g. "1-12").
    /// Items longer than the maximum item length are cut when stored.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ListItemTypeValueConterter : IValueConverter
    {
        private readonly string _separator;
        private readonly int _maxItemLength;

        public ListItemTypeValueConterter(string separator, int maxItemLength)
        {
            _separator = separator;
            _maxItemLength = maxItemLength;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ListItemTypeConverter.ConvertTo(value as string, _separator);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ListItemTypeConverter.ConvertFrom(value as string, _maxItemLength, _separator);
        }
    }
}
