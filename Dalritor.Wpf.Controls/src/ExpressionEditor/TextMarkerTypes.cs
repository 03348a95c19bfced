using System;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// How a text marker shows in the editor.
    /// </summary>
    [Flags]
    public enum TextMarkerTypes
    {
        /// <summary>Not drawn; the marker only carries a tooltip.</summary>
        None = 0,

        /// <summary>A wavy line under the text, for errors.</summary>
        SquigglyUnderline = 1
    }
}
