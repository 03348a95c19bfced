// Stand-in for ICSharpCode.AvalonEdit.Document.TextSegment (AvalonEdit, not served here): a stretch of a document by start and length.
namespace ICSharpCode.AvalonEdit.Document
{
    public class TextSegment : ISegment
    {
        public int StartOffset { get; set; }

        public int Length { get; set; }

        public int EndOffset
        {
            get => StartOffset + Length;
            set => Length = value - StartOffset;
        }

        int ISegment.Offset => StartOffset;
    }
}
