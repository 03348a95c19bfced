// Stand-in for ICSharpCode.AvalonEdit.Document.TextLocation (AvalonEdit, not served here):
// a place in a document by line and column, both counted from 1.
namespace ICSharpCode.AvalonEdit.Document
{
    public struct TextLocation
    {
        public TextLocation(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }

        public override string ToString()
        {
            return "(Line " + Line + " Col " + Column + ")";
        }
    }
}
