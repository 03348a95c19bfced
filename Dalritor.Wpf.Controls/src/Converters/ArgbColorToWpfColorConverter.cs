/*
 * Converts between a colour kept as a nullable packed ARGB int and a WPF Color, keeping null as
 * null; the static methods do the work and the binding members wrap them.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Converts a colour stored as a nullable ARGB int into a WPF Color and back. Null stays null.
    /// </summary>
    [ValueConversion(typeof(int), typeof(Color))]
    public class ArgbColorToWpfColorConverter : IValueConverter
    {
        public static Color? Convert(int? argb)
        {
            if (argb == null)
                return null;

            // The int is split with alpha in the highest byte: hex FF0000FF gives A 255, R 0, G 0,
            // B 255.
            var color = System.Drawing.Color.FromArgb(argb.Value);
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static int? ConvertBack(Color? color)
        {
            if (color == null)
                return null;

            var value = color.Value;
            return System.Drawing.Color.FromArgb(value.A, value.R, value.G, value.B).ToArgb();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a boxed int becomes null here and so converts to null.
            return Convert(value as int?);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(value as Color?);
        }
    }
}
