// Stand-in for ICSharpCode.AvalonEdit.Document.TextDocument (AvalonEdit, not served here):
// holds the text and edits it by offset; finds offsets from line and column (both from 1) and back.
// Lines end at "\r\n", "\n" or "\r".
using System;
using System.Collections.Generic;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private readonly StringBuilder _text = new StringBuilder();
        private List<int> _lineStarts;

        public TextDocument()
        {
        }

        public TextDocument(string text)
        {
            _text.Append(text ?? string.Empty);
        }

        /// <summary>Raised after every change of the text.</summary>
        public event EventHandler TextChanged;

        /// <summary>Raised after a change with its offset, the length removed and the length inserted (the caret follows it).</summary>
        internal event Action<int, int, int> Replaced;

        public string Text
        {
            get => _text.ToString();
            set => Replace(0, _text.Length, value ?? string.Empty);
        }

        public int TextLength => _text.Length;

        public int LineCount => LineStarts.Count;

        public char GetCharAt(int offset)
        {
            CheckOffset(offset);
            if (offset == _text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "The offset is at the end of the document.");
            return _text[offset];
        }

        public string GetText(int offset, int length)
        {
            CheckSegment(offset, length);
            return _text.ToString(offset, length);
        }

        public string GetText(ISegment segment)
        {
            return GetText(segment.Offset, segment.Length);
        }

        public void Insert(int offset, string text)
        {
            Replace(offset, 0, text);
        }

        public void Remove(int offset, int length)
        {
            Replace(offset, length, string.Empty);
        }

        public void Replace(ISegment segment, string text)
        {
            Replace(segment.Offset, segment.Length, text);
        }

        public void Replace(int offset, int length, string text)
        {
            CheckSegment(offset, length);
            _text.Remove(offset, length);
            _text.Insert(offset, text ?? string.Empty);
            _lineStarts = null;
            Replaced?.Invoke(offset, length, (text ?? string.Empty).Length);
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The offset of a line and column (both from 1); a column past the end of the line gives the line's end.</summary>
        public int GetOffset(int line, int column)
        {
            List<int> starts = LineStarts;
            if (line < 1 || line > starts.Count)
                throw new ArgumentOutOfRangeException(nameof(line), line, "The document has " + starts.Count + " lines.");
            int lineStart = starts[line - 1];
            int lineEnd = GetLineEnd(line);
            int offset = lineStart + Math.Max(column, 1) - 1;
            return Math.Min(offset, lineEnd);
        }

        public int GetOffset(TextLocation location)
        {
            return GetOffset(location.Line, location.Column);
        }

        public TextLocation GetLocation(int offset)
        {
            CheckOffset(offset);
            List<int> starts = LineStarts;
            int index = starts.BinarySearch(offset);
            if (index < 0)
                index = ~index - 1;
            return new TextLocation(index + 1, offset - starts[index] + 1);
        }

        /// <summary>Offsets where each line starts, found again after a change.</summary>
        private List<int> LineStarts
        {
            get
            {
                if (_lineStarts != null)
                    return _lineStarts;
                var starts = new List<int> { 0 };
                for (int i = 0; i < _text.Length; i++)
                {
                    char current = _text[i];
                    if (current == '\r' && i + 1 < _text.Length && _text[i + 1] == '\n')
                        i++;
                    if (current == '\r' || current == '\n')
                        starts.Add(i + 1);
                }
                _lineStarts = starts;
                return starts;
            }
        }

        /// <summary>The offset where a line's text ends, before its line break.</summary>
        private int GetLineEnd(int line)
        {
            List<int> starts = LineStarts;
            if (line == starts.Count)
                return _text.Length;
            int end = starts[line] - 1;
            if (end > starts[line - 1] && _text[end] == '\n' && _text[end - 1] == '\r')
                end--;
            return end;
        }

        private void CheckOffset(int offset)
        {
            if (offset < 0 || offset > _text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "The offset must be between 0 and " + _text.Length + ".");
        }

        private void CheckSegment(int offset, int length)
        {
            CheckOffset(offset);
            if (length < 0 || offset + length > _text.Length)
                throw new ArgumentOutOfRangeException(nameof(length), length, "The segment must end inside the document.");
        }
    }
}
