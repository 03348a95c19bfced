// Stand-in for ICSharpCode.AvalonEdit.Editing.Caret (AvalonEdit, not served here):
// the caret of a text area, by offset or by line and column (both from 1).
using System;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class Caret
    {
        private readonly TextArea _textArea;
        private int _offset;

        internal Caret(TextArea textArea)
        {
            _textArea = textArea;
        }

        public event EventHandler PositionChanged;

        /// <summary>The caret's offset, kept inside the document.</summary>
        public int Offset
        {
            get => Math.Min(_offset, Document.TextLength);
            set
            {
                int offset = Math.Max(0, Math.Min(value, Document.TextLength));
                if (offset == _offset)
                    return;
                _offset = offset;
                PositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Follows a change of the text: before the change the caret stays; inside the replaced text or at its
        /// start it goes after the inserted text; after it, it moves by the change in length.
        /// </summary>
        internal void OnDocumentReplaced(int offset, int removedLength, int insertedLength)
        {
            if (_offset < offset)
                return;
            Offset = Math.Max(_offset - removedLength, offset) + insertedLength;
        }

        public TextLocation Location
        {
            get => Document.GetLocation(Offset);
            set => Offset = Document.GetOffset(value);
        }

        public int Line
        {
            get => Location.Line;
            set => Location = new TextLocation(value, Column);
        }

        public int Column
        {
            get => Location.Column;
            set => Location = new TextLocation(Line, value);
        }

        /// <summary>Scrolls the caret into view; the stand-in shows no text, so there is nothing to scroll.</summary>
        public void BringCaretToView()
        {
        }

        private TextDocument Document => _textArea.Document;
    }
}
