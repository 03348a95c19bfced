/*
 * Comparison rules for conditional formatting; an unset field holds Between (value 0), not None.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition {
    public enum ConditionRule {
        Between ,
        Equal ,
        Expression,
        Greater ,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        None,
        NotBetween,
        NotEqual
    }
}
