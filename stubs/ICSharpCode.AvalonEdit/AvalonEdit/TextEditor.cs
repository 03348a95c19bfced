// Stand-in for ICSharpCode.AvalonEdit.TextEditor (AvalonEdit, not served here):
// a plain WPF Control around a text area; its text, caret and selection are the text area's.
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : Control
    {
        public TextArea TextArea { get; } = new TextArea();

        public TextDocument Document
        {
            get => TextArea.Document;
            set => TextArea.Document = value;
        }

        public string Text
        {
            get => Document.Text;
            set
            {
                Document.Text = value;
                TextArea.Caret.Offset = 0;
            }
        }

        public int CaretOffset
        {
            get => TextArea.Caret.Offset;
            set => TextArea.Caret.Offset = value;
        }

        public string SelectedText
        {
            get => TextArea.SelectedText;
            set => TextArea.SelectedText = value;
        }
    }
}
