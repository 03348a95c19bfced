/*
 * Colors of a color scale: required minimum and maximum colors, and an optional middle color.
 */
using System.Windows.Media;

namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class ColorScaleFormat
    {
        public Color ColorMin { get; set; }
        public Color? ColorMiddle { get; set; }
        public Color ColorMax { get; set; }
    }
}
