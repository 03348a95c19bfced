/*
 * Holds one marked span as an AvalonEdit text segment, with its drawing style, a fixed red color
 * and a tooltip that is either text or a lexer token.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// A marked span of the expression text, see <see cref="TextMarkerService"/>.
    /// </summary>
    public class TextMarker : TextSegment, ITextMarker
    {
        public TextMarker(int startOffset, int length, TextMarkerTypes markerTypes, object toolTip)
        {
            // The offsets go into the TextSegment base, which derives EndOffset from them.
            StartOffset = startOffset;
            Length = length;
            MarkerTypes = markerTypes;
            ToolTip = toolTip;
            MarkerColor = Colors.Red;
        }

        public TextMarkerTypes MarkerTypes { get; }

        public Color MarkerColor { get; }

        public object ToolTip { get; }
    }
}
