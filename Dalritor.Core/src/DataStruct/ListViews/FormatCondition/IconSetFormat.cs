/*
 * Icon set as an ordered element list, created empty with no setter, plus one threshold value
 * type.
 */
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class IconSetFormat
    {
        public List<IconSetElement> Elements { get; } = new List<IconSetElement>();
        public ConditionalFormattingValueType ElementThresholdType { get; set; }
    }
}
