/*
 * Expression condition that pairs a TopBottomRule with a numeric threshold.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class TopBottomRuleFormatCondition : ExpressionConditionBase
    {
        public TopBottomRule Rule { get; set; }
        public double Threshold { get; set; }
    }
}
