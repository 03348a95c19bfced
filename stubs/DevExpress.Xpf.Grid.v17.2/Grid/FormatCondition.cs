// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.FormatCondition. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A format for values that meet a rule (equal, between...).</summary>
    public class FormatCondition : ExpressionConditionBase
    {
        public static readonly DependencyProperty ValueRuleProperty =
            DependencyProperty.Register(nameof(ValueRule), typeof(ConditionRule), typeof(FormatCondition), new PropertyMetadata(ConditionRule.None));

        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register(nameof(Value1), typeof(object), typeof(FormatCondition));

        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register(nameof(Value2), typeof(object), typeof(FormatCondition));

        public ConditionRule ValueRule
        {
            get { return (ConditionRule)GetValue(ValueRuleProperty); }
            set { SetValue(ValueRuleProperty, value); }
        }

        public object Value1
        {
            get { return GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        public object Value2
        {
            get { return GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new FormatCondition();
        }
    }
}
