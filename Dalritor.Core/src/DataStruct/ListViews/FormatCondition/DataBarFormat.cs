/*
 * Border colors and fills of a data bar, with separate values for negative bars; the border colors
 * are optional and the fills are untyped.
 */
using System.Windows.Media;

namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class DataBarFormat
    {
        public Color? BorderBrush { get; set; }
        public Color? BorderBrushNegative { get; set; }
        public object Fill { get; set; }
        public object FillNegative { get; set; }
    }
}
