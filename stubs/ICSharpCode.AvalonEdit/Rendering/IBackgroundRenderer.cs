// Stand-in for ICSharpCode.AvalonEdit.Rendering.IBackgroundRenderer (AvalonEdit, not served here):
// something that draws behind the text of a text view (the stand-in draws nothing).
namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IBackgroundRenderer
    {
    }
}
