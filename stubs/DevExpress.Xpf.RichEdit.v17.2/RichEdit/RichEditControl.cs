// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.RichEdit.v17.2): DevExpress.Xpf.RichEdit.RichEditControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.XtraRichEdit;

namespace DevExpress.Xpf.RichEdit
{
    /// <summary>
    /// A rich text editor. The document is kept as a WPF flow document: RtfText and Text read and
    /// write it; HtmlText gives back the HTML that was set (or the document's paragraphs as simple
    /// HTML). It draws nothing of its own.
    /// </summary>
    public class RichEditControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(RichEditControl));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register(nameof(ReadOnly), typeof(bool), typeof(RichEditControl));

        public static readonly DependencyProperty ActiveViewTypeProperty =
            DependencyProperty.Register(nameof(ActiveViewType), typeof(RichEditViewType), typeof(RichEditControl));

        private readonly FlowDocument _document = new FlowDocument();
        private string _html;

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public RichEditViewType ActiveViewType
        {
            get { return (RichEditViewType)GetValue(ActiveViewTypeProperty); }
            set { SetValue(ActiveViewTypeProperty, value); }
        }

        /// <summary>Whether closing the window asks to save the document.</summary>
        public bool HandleWindowClose { get; set; } = true;

        public string RtfText
        {
            get
            {
                using (var stream = new MemoryStream())
                {
                    DocumentRange.Save(stream, DataFormats.Rtf);
                    return Encoding.ASCII.GetString(stream.ToArray());
                }
            }

            set
            {
                _html = null;

                if (string.IsNullOrEmpty(value))
                {
                    DocumentRange.Text = string.Empty;
                    return;
                }

                using (var stream = new MemoryStream(Encoding.ASCII.GetBytes(value)))
                {
                    DocumentRange.Load(stream, DataFormats.Rtf);
                }
            }
        }

        public string Text
        {
            get { return DocumentRange.Text; }

            set
            {
                _html = null;
                DocumentRange.Text = value ?? string.Empty;
            }
        }

        public string HtmlText
        {
            get
            {
                if (_html != null)
                {
                    return _html;
                }

                var paragraphs = Text.Replace("\r\n", "\n").Split('\n').Select(line => "<p>" + WebUtility.HtmlEncode(line) + "</p>");
                return "<html><body>" + string.Concat(paragraphs) + "</body></html>";
            }

            set
            {
                DocumentRange.Text = string.Empty;
                _html = value;
            }
        }

        private TextRange DocumentRange
        {
            get { return new TextRange(_document.ContentStart, _document.ContentEnd); }
        }
    }
}
