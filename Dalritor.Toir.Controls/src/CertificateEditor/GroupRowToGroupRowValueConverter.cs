/*
 * Turns a flight group key into header text taken from the resource file. It is for display only,
 * and ConvertBack is not supported.
 */
using System;
using System.Windows.Data;
using Dalritor.Toir.Controls.Properties;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    public class GroupRowToGroupRowValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is read with ToString, so it must be non-null; any unrecognised key yields
            // an empty header.
            switch (value.ToString())
            {
                case "3_Past":
                    return Resources.CertificateEditorForm_PastGroup_Header;
                case "2_Present":
                    return Resources.CertificateEditorForm_PresentGroup_Header;
                case "1_Future":
                    return Resources.CertificateEditorForm_FutureGroup_Header;
                default:
                    return String.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
