/*
 * Expression condition that is selected by a UniqueDuplicateRule.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class UniqueDuplicateRuleFormatCondition : ExpressionConditionBase
    {
        public UniqueDuplicateRule Rule { get; set; }
    }
}
