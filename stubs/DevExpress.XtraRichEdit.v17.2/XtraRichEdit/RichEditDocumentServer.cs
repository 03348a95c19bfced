// Stand-in for DevExpress.XtraRichEdit.RichEditDocumentServer (DevExpress 17.2, not served here):
// a document without a view. Setting RtfText reads the RTF; Text gives its plain text, with
// paragraphs and line breaks as "\r\n". A text that is not RTF gives an empty document.
namespace DevExpress.XtraRichEdit
{
    public class RichEditDocumentServer
    {
        private string _rtfText;

        public string RtfText
        {
            get => _rtfText;
            set
            {
                _rtfText = value;
                Text = RtfPlainTextReader.Read(value);
            }
        }

        public string Text { get; private set; } = string.Empty;
    }
}
