// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TopBottomRuleFormatCondition. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A format for the top or bottom values.</summary>
    public class TopBottomRuleFormatCondition : ExpressionConditionBase
    {
        public static readonly DependencyProperty RuleProperty =
            DependencyProperty.Register(nameof(Rule), typeof(TopBottomRule), typeof(TopBottomRuleFormatCondition));

        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register(nameof(Threshold), typeof(double), typeof(TopBottomRuleFormatCondition));

        public TopBottomRule Rule
        {
            get { return (TopBottomRule)GetValue(RuleProperty); }
            set { SetValue(RuleProperty, value); }
        }

        public double Threshold
        {
            get { return (double)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TopBottomRuleFormatCondition();
        }
    }
}
