/*
 * Multi-value converter that ORs its bool inputs and returns Collapsed or Visible, so a bound
 * element hides while any flag is true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Конвертер позволяющий использовать OR между несколькими bool
    /// </summary>
    public class MultyOrValuesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two inputs throws instead of passing a single value through.
            if (values == null || values.GetLength(0) < 2)
                throw new ArgumentException("Число параметров должно быть больше одного.", "values");

            bool returnValue = false;
            // Only bool values take part; any other object is ignored.
            foreach (object value in values)
            {
                if (value is bool)
                    returnValue |= (bool)value;
            }

            // The mapping is inverted: any true gives Collapsed, while all false, or no bool
            // inputs at all, gives Visible.
            return returnValue ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// A OneWay binding, like the one EmptyGridHelper creates, never calls this method.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }}
