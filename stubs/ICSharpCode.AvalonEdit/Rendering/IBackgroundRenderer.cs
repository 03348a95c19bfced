// Stand-in for ICSharpCode.AvalonEdit.Rendering.IBackgroundRenderer (AvalonEdit, not served here):
// something that draws behind the text of a text view (the stand-in draws nothing).
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IBackgroundRenderer
    {
        /// <summary>The layer the renderer draws on.</summary>
        KnownLayer Layer { get; }

        void Draw(TextView textView, DrawingContext drawingContext);
    }
}
