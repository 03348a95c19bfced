/*
 * Base for indicator conditions: it adds untyped minimum and maximum values and a
 * SelectiveExpression string.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public abstract class IndicatorFormatConditionBase : FormatConditionBase
    {
        public object MaxValue { get; set; }
        public object MinValue { get; set; }
        public string SelectiveExpression { get; set; }
    }
}
