// Stand-in for ICSharpCode.AvalonEdit.Folding.NewFolding (AvalonEdit, not served here):
// a stretch of a document that can be folded, from its start offset to its end offset.
namespace ICSharpCode.AvalonEdit.Folding
{
    public class NewFolding
    {
        public NewFolding(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }
    }
}
