using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Display text of a colour: "#AARRGGBB" with two uppercase hex digits per channel, as the core's
    /// ColorExtension.ToHexString writes it. Anything that is not a colour shows as empty text.
    /// </summary>
    [ValueConversion(typeof(Color), typeof(string))]
    public class ColorToHexNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
                return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return null;

            return ColorConverter.ConvertFromString(text);
        }
    }
}
