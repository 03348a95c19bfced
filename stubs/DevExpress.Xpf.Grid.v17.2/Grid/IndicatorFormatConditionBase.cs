// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.IndicatorFormatConditionBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A format shown as an indicator (colour scale, data bar, icon) between a low and a high value.</summary>
    public abstract class IndicatorFormatConditionBase : FormatConditionBase
    {
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(object), typeof(IndicatorFormatConditionBase));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(object), typeof(IndicatorFormatConditionBase));

        public static readonly DependencyProperty SelectiveExpressionProperty =
            DependencyProperty.Register(nameof(SelectiveExpression), typeof(string), typeof(IndicatorFormatConditionBase));

        public object MinValue
        {
            get { return GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public object MaxValue
        {
            get { return GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public string SelectiveExpression
        {
            get { return (string)GetValue(SelectiveExpressionProperty); }
            set { SetValue(SelectiveExpressionProperty, value); }
        }
    }
}
