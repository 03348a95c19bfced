// Stand-in for ICSharpCode.AvalonEdit.Folding.FoldingManager (AvalonEdit, not served here):
// the folded sections of a text area's document. The stand-in shows no text, so nothing is folded on screen.
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    public class FoldingManager
    {
        private FoldingManager(TextDocument document)
        {
            Document = document;
        }

        public TextDocument Document { get; }

        public static FoldingManager Install(TextArea textArea)
        {
            return new FoldingManager(textArea.Document);
        }
    }
}
