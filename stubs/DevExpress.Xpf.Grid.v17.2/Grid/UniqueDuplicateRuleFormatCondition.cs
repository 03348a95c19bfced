// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.UniqueDuplicateRuleFormatCondition. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A format for unique or duplicate values.</summary>
    public class UniqueDuplicateRuleFormatCondition : ExpressionConditionBase
    {
        public static readonly DependencyProperty RuleProperty =
            DependencyProperty.Register(nameof(Rule), typeof(UniqueDuplicateRule), typeof(UniqueDuplicateRuleFormatCondition));

        public UniqueDuplicateRule Rule
        {
            get { return (UniqueDuplicateRule)GetValue(RuleProperty); }
            set { SetValue(RuleProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new UniqueDuplicateRuleFormatCondition();
        }
    }
}
