// Stand-in for ICSharpCode.AvalonEdit.TextViewPosition (AvalonEdit, not served here): a position in the text view.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    public struct TextViewPosition
    {
        public TextViewPosition(TextLocation location)
        {
            Location = location;
        }

        public TextLocation Location { get; }

        public int Line => Location.Line;

        public int Column => Location.Column;
    }
}
