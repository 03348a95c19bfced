// Stand-in for ICSharpCode.AvalonEdit.Rendering.TextView (AvalonEdit, not served here):
// the view of a text area. The stand-in lays out and draws no text, so it has no visual lines:
// its renderers and transformers are held, and no position is found under a point.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public class TextView : FrameworkElement
    {
        internal TextView()
        {
        }

        public event MouseEventHandler MouseHover;

        public event MouseEventHandler MouseHoverStopped;

        public event EventHandler VisualLinesChanged;

        public Collection<IBackgroundRenderer> BackgroundRenderers { get; } = new Collection<IBackgroundRenderer>();

        public Collection<IVisualLineTransformer> LineTransformers { get; } = new Collection<IVisualLineTransformer>();

        public Vector ScrollOffset => new Vector();

        /// <summary>The text position under a point of the view; null, as the stand-in shows no lines.</summary>
        public TextViewPosition? GetPositionFloor(Point visualPosition)
        {
            return null;
        }
    }
}
