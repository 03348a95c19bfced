// Stand-in for ICSharpCode.AvalonEdit.CodeCompletion.CompletionWindow (AvalonEdit, not served here):
// a plain WPF Window with a completion list for a text area. The chosen entry completes the text
// typed since the window opened (from the caret offset at opening to the caret offset now); the
// window closes when the caret leaves that stretch.
using System;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public class CompletionWindow : Window
    {
        private readonly TextArea _textArea;
        private readonly int _startOffset;

        public CompletionWindow(TextArea textArea)
        {
            _textArea = textArea;
            _startOffset = textArea.Caret.Offset;
            WindowStyle = WindowStyle.None;
            ShowActivated = false;
            Content = CompletionList;
            CompletionList.InsertionRequested += OnInsertionRequested;
            CompletionList.MouseDoubleClick += (sender, e) => CompletionList.RequestInsertion(e);
            _textArea.Caret.PositionChanged += OnCaretPositionChanged;
            Closed += (sender, e) => _textArea.Caret.PositionChanged -= OnCaretPositionChanged;
        }

        public CompletionList CompletionList { get; } = new CompletionList();

        /// <summary>Whether the window closes when the caret goes back to where it opened.</summary>
        public bool CloseWhenCaretAtBeginning { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                CompletionList.RequestInsertion(e);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            var item = CompletionList.SelectedItem as ICompletionData;
            if (item != null)
            {
                int endOffset = Math.Max(_startOffset, _textArea.Caret.Offset);
                item.Complete(_textArea, new TextSegment { StartOffset = _startOffset, EndOffset = endOffset }, e);
            }
            Close();
        }

        private void OnCaretPositionChanged(object sender, EventArgs e)
        {
            int offset = _textArea.Caret.Offset;
            if (offset < _startOffset || (CloseWhenCaretAtBeginning && offset == _startOffset))
                Close();
        }
    }
}
