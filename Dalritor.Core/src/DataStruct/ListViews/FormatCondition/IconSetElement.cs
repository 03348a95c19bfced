/*
 * One icon of an icon set, with a numeric threshold and the comparison type used against it.
 */
using System.Windows.Media;

namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class IconSetElement
    {
        public ImageSource Icon { get; set; }
        public double Threshold { get; set; }
        public ThresholdComparisonType ThresholdComparisonType { get; set; }
    }
}
