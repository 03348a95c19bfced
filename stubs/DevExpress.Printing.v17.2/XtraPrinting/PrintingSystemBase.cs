// Stand-in for DevExpress.XtraPrinting.PrintingSystemBase (DevExpress 17.2, not served here).
// Nothing is rendered: the built document is held as lines of text, which can be saved, loaded
// again and exported to HTML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystemBase
    {
        private const string DocumentElementName = "PrintingSystemDocument";
        private const string LineElementName = "Line";

        private readonly List<string> _lines = new List<string>();

        public PrintingSystemBase()
        {
            ExportOptions = new ExportOptions();
        }

        public ExportOptions ExportOptions { get; }

        /// <summary>Raised when building the document fails; a handler that sets Handled stops the error from being thrown.</summary>
        public event ExceptionEventHandler CreateDocumentException;

        /// <summary>Title of the document, used by the exports.</summary>
        internal string DocumentName { get; set; }

        internal IList<string> Lines => _lines;

        internal bool IsDocumentCreated { get; set; }

        internal void ClearDocument()
        {
            _lines.Clear();
            IsDocumentCreated = false;
        }

        /// <summary>Hands a build error to the CreateDocumentException handlers; true when one of them handled it.</summary>
        internal bool RaiseCreateDocumentException(Exception exception)
        {
            var args = new ExceptionEventArgs(exception);
            CreateDocumentException?.Invoke(this, args);
            return args.Handled;
        }

        public void SaveDocument(Stream stream)
        {
            var document = new XDocument(new XElement(DocumentElementName,
                new XAttribute("Name", DocumentName ?? string.Empty),
                _lines.Select(line => new XElement(LineElementName, line))));
            document.Save(stream);
        }

        public void LoadDocument(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            if (root == null || root.Name != DocumentElementName)
                throw new InvalidDataException("The stream does not hold a saved printing system document.");
            _lines.Clear();
            _lines.AddRange(root.Elements(LineElementName).Select(element => element.Value));
            DocumentName = (string)root.Attribute("Name");
            IsDocumentCreated = true;
        }

        internal void ExportToHtml(Stream stream, HtmlExportOptions options)
        {
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html>");
            html.AppendLine("<head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(DocumentName ?? string.Empty) + "</title></head>");
            html.AppendLine("<body>");
            foreach (string line in _lines)
                html.AppendLine("<div>" + WebUtility.HtmlEncode(line) + "</div>");
            html.AppendLine("</body>");
            html.AppendLine("</html>");
            byte[] bytes = new UTF8Encoding(false).GetBytes(html.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
