using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Binds a stored RTF string to the content of a rich edit control and back. The content is the
    /// RTF text itself; null is shown as an empty document and an empty document is stored as null.
    /// </summary>
    [ValueConversion(typeof(string), typeof(object))]
    public class RtfToContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as string ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rtf = value as string;
            return string.IsNullOrEmpty(rtf) ? null : rtf;
        }
    }
}
