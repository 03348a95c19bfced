using System;
using System.Text;
using System.Windows;

namespace Dalritor.Core.Common
{
    public static class ClipboardHelper
    {
        private const string HTML_HEADER = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
        private const string HTML_START = "<html><body><!--StartFragment-->";
        private const string HTML_END = "<!--EndFragment--></body></html>";

        /// <summary>
        /// Data for the clipboard with the HTML fragment in the clipboard's HTML format and the plain
        /// text beside it.
        /// </summary>
        public static DataObject CreateDataObject(string html, string text)
        {
            var dataObject = new DataObject();
            dataObject.SetData(DataFormats.Html, ToClipboardHtml(html ?? string.Empty));
            dataObject.SetData(DataFormats.UnicodeText, text ?? string.Empty);
            dataObject.SetData(DataFormats.Text, text ?? string.Empty);
            return dataObject;
        }

        /// <summary>
        /// The offsets of the clipboard HTML header count bytes of the UTF-8 text.
        /// </summary>
        private static string ToClipboardHtml(string fragment)
        {
            var encoding = Encoding.UTF8;
            var headerLength = string.Format(HTML_HEADER, 0, 0, 0, 0).Length;
            var startHtml = headerLength;
            var startFragment = startHtml + encoding.GetByteCount(HTML_START);
            var endFragment = startFragment + encoding.GetByteCount(fragment);
            var endHtml = endFragment + encoding.GetByteCount(HTML_END);
            return string.Format(HTML_HEADER, startHtml, endHtml, startFragment, endFragment) + HTML_START + fragment + HTML_END;
        }
    }
}
