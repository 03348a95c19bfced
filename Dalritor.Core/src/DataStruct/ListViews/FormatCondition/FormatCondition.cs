/*
 * Pairs a ConditionRule with two untyped operand values and inherits a Format.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class FormatCondition : ExpressionConditionBase
    {
        public ConditionRule ValueRule { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
    }
}
