// Stand-in for ICSharpCode.AvalonEdit.Rendering.ITextRunConstructionContext (AvalonEdit, not served here):
// what a line transformer is told about the line being built (the stand-in builds no lines).
namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface ITextRunConstructionContext
    {
    }
}
