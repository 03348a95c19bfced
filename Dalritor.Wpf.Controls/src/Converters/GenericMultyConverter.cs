using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// A multi-value converter made of two functions: one that combines the bound values into a
    /// result of type T, and one that splits a value back (none means the binding is one-way).
    /// </summary>
    public class GenericMultyConverter<T> : IMultiValueConverter
    {
        private readonly Func<object[], T> _convert;
        private readonly Func<object, object[]> _convertBack;

        public GenericMultyConverter(Func<object[], T> convert, Func<object, object[]> convertBack)
        {
            _convert = convert;
            _convertBack = convertBack;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return _convert(values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_convertBack == null)
                throw new NotSupportedException();

            return _convertBack(value);
        }
    }
}
