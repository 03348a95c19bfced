// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.ConditionRule. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum ConditionRule
    {
        None,
        Equal,
        NotEqual,
        Between,
        NotBetween,
        Less,
        Greater,
        GreaterOrEqual,
        LessOrEqual,
        Expression
    }
}
