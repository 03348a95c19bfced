/*
 * Converts a boolean binding value to a WPF font style, italic for true and normal for false, and
 * supports only the forward direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
    public class BooleanToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the value is null or not a boolean.
            if ((bool) value)
                return FontStyles.Italic;
            return FontStyles.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
