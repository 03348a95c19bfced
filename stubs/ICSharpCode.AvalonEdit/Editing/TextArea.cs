// Stand-in for ICSharpCode.AvalonEdit.Editing.TextArea (AvalonEdit, not served here):
// a plain WPF Control holding the document, caret, selection and text view. Text input goes
// through PerformTextInput: TextEntering, then the text replaces the selection at the caret,
// then TextEntered.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea : Control
    {
        private TextDocument _document = new TextDocument();

        public TextArea()
        {
            Caret = new Caret(this);
            TextView = new TextView();
            _document.Replaced += Caret.OnDocumentReplaced;
        }

        public TextDocument Document
        {
            get => _document;
            set
            {
                _document.Replaced -= Caret.OnDocumentReplaced;
                _document = value ?? new TextDocument();
                _document.Replaced += Caret.OnDocumentReplaced;
                SelectionStart = 0;
                SelectionLength = 0;
                Caret.Offset = Math.Min(Caret.Offset, _document.TextLength);
            }
        }

        public Caret Caret { get; }

        public TextView TextView { get; }

        public event TextCompositionEventHandler TextEntering;

        public event TextCompositionEventHandler TextEntered;

        internal int SelectionStart { get; set; }

        internal int SelectionLength { get; set; }

        internal string SelectedText
        {
            get => SelectionLength == 0 ? string.Empty : Document.GetText(SelectionStart, SelectionLength);
            set
            {
                Document.Replace(SelectionStart, SelectionLength, value ?? string.Empty);
                SelectionLength = (value ?? string.Empty).Length;
            }
        }

        /// <summary>Types text at the caret, replacing the selection, as if the user had entered it.</summary>
        public void PerformTextInput(string text)
        {
            var args = new TextCompositionEventArgs(Keyboard.PrimaryDevice, new TextComposition(InputManager.Current, this, text))
            {
                RoutedEvent = TextInputEvent
            };
            TextEntering?.Invoke(this, args);
            if (args.Handled)
                return;
            int start = SelectionLength > 0 ? SelectionStart : Caret.Offset;
            int length = SelectionLength;
            Document.Replace(start, length, text);
            SelectionLength = 0;
            Caret.Offset = start + text.Length;
            TextEntered?.Invoke(this, args);
        }
    }
}
