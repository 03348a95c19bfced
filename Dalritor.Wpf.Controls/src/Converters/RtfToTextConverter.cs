using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.XtraRichEdit;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Shows stored RTF as plain text. A string that yields no text when read as RTF is shown as
    /// stored, as the property grid does. The conversion is one-way.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class RtfToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rtf = value as string;
            if (string.IsNullOrEmpty(rtf))
                return rtf;

            var text = new RichEditDocumentServer { RtfText = rtf }.Text;
            return string.IsNullOrEmpty(text) ? rtf : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
