using System.Windows.Media;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// A marked span of the expression text.
    /// </summary>
    public interface ITextMarker
    {
        int StartOffset { get; }

        int Length { get; }

        int EndOffset { get; }

        TextMarkerTypes MarkerTypes { get; }

        Color MarkerColor { get; }

        /// <summary>
        /// The tooltip text, or the lexer token to describe (see IExpressionToolTipService).
        /// </summary>
        object ToolTip { get; }
    }
}
