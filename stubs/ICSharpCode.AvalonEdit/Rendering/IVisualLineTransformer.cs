// Stand-in for ICSharpCode.AvalonEdit.Rendering.IVisualLineTransformer (AvalonEdit, not served here):
// something that changes how lines of a text view look (the stand-in lays out no lines).
namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IVisualLineTransformer
    {
    }
}
