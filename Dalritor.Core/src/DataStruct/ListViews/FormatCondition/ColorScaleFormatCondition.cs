/*
 * Indicator condition whose look is given by a ColorScaleFormat.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class ColorScaleFormatCondition : IndicatorFormatConditionBase
    {
        public ColorScaleFormat Format { get; set; }
    }
}
