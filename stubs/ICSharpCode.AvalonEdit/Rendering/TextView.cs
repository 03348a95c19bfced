// Stand-in for ICSharpCode.AvalonEdit.Rendering.TextView (AvalonEdit, not served here):
// the view of a text area. The stand-in lays out and draws no text, so it has no visual lines:
// its renderers and transformers are held, and no position is found under a point.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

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

        /// <summary>Asks for a layer to be drawn again: the view is drawn again with its background renderers.</summary>
        public void InvalidateLayer(KnownLayer layer)
        {
            InvalidateVisual();
        }

        /// <summary>The text position under a point of the view; null, as the stand-in shows no lines.</summary>
        public TextViewPosition? GetPositionFloor(Point visualPosition)
        {
            return null;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            foreach (IBackgroundRenderer renderer in BackgroundRenderers)
                renderer.Draw(this, drawingContext);
        }
    }
}
