// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.ExpressionConditionBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A conditional format that applies a <see cref="Format"/>.</summary>
    public abstract class ExpressionConditionBase : FormatConditionBase
    {
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(nameof(Format), typeof(Format), typeof(ExpressionConditionBase));

        public Format Format
        {
            get { return (Format)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }
    }
}
