/*
 * Draws a highlight behind the pair of brackets passed to SetHighlight. The constructor adds the
 * renderer to the text view's background renderers. Each SetHighlight call with a different result
 * invalidates the selection layer, and the text view then calls Draw.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Highlights the pair of brackets found by <see cref="DalritorBracketSearcher"/>.
    /// </summary>
    public class BracketHighlightRenderer : IBackgroundRenderer
    {
        private readonly TextView _textView;
        private readonly Brush _backgroundBrush;
        private readonly Pen _borderPen;
        private BracketSearchResult _result;

        public BracketHighlightRenderer(TextView textView)
        {
            _textView = textView;
            // Both brushes are frozen, so WPF does not have to track changes to them on each
            // redraw. The fill is more transparent than the border.
            _backgroundBrush = new SolidColorBrush(Color.FromArgb(0x40, 0x00, 0x80, 0xFF));
            _backgroundBrush.Freeze();
            _borderPen = new Pen(new SolidColorBrush(Color.FromArgb(0x80, 0x00, 0x80, 0xFF)), 1);
            _borderPen.Freeze();
            _textView.BackgroundRenderers.Add(this);
        }

        /// <summary>
        /// Sets the pair to highlight; null removes the highlight.
        /// </summary>
        public void SetHighlight(BracketSearchResult result)
        {
            // The results are compared as references, so a new result with the same offsets still
            // triggers a redraw.
            if (_result == result)
            {
                return;
            }
            _result = result;
            _textView.InvalidateLayer(Layer);
        }

        public KnownLayer Layer => KnownLayer.Selection;

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            if (_result == null)
            {
                return;
            }
            var builder = new BackgroundGeometryBuilder { CornerRadius = 1 };
            builder.AddSegment(textView, new TextSegment { StartOffset = _result.OpeningBracketOffset, Length = _result.OpeningBracketLength });
            // Closing the figure keeps the two brackets as separate shapes, so the highlight does
            // not span the text between them.
            builder.CloseFigure();
            builder.AddSegment(textView, new TextSegment { StartOffset = _result.ClosingBracketOffset, Length = _result.ClosingBracketLength });
            var geometry = builder.CreateGeometry();
            // No geometry is made when neither segment added a shape.
            if (geometry != null)
            {
                drawingContext.DrawGeometry(_backgroundBrush, _borderPen, geometry);
            }
        }
    }
}
