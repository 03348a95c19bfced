/*
 * Indicator condition whose look is given by a DataBarFormat.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class DataBarFormatCondition : IndicatorFormatConditionBase
    {
        public DataBarFormat Format { get; set; }
    }
}
