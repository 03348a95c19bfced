// Stand-in for ICSharpCode.AvalonEdit.Document.ISegment (AvalonEdit, not served here): a stretch of a document.
namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }

        int Length { get; }

        int EndOffset { get; }
    }
}
