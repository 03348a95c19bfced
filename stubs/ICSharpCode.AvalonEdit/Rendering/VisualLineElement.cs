// Stand-in for ICSharpCode.AvalonEdit.Rendering.VisualLineElement (AvalonEdit, not served here):
// a piece of a laid-out line of a text view (the stand-in lays out no lines).
namespace ICSharpCode.AvalonEdit.Rendering
{
    public abstract class VisualLineElement
    {
    }
}
