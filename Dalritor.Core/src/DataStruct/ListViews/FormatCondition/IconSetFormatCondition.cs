/*
 * Indicator condition whose look is given by an IconSetFormat.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class IconSetFormatCondition : IndicatorFormatConditionBase
    {
        public IconSetFormat Format { get; set; }
    }
}
