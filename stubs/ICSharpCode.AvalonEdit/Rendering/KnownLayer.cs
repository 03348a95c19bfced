// Stand-in for ICSharpCode.AvalonEdit.Rendering.KnownLayer (AvalonEdit, not served here):
// the layers of a text view that renderers draw on.
namespace ICSharpCode.AvalonEdit.Rendering
{
    public enum KnownLayer
    {
        Selection
    }
}
