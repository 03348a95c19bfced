// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.ColorScaleFormatCondition. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    public class ColorScaleFormatCondition : IndicatorFormatConditionBase
    {
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(nameof(Format), typeof(ColorScaleFormat), typeof(ColorScaleFormatCondition));

        public ColorScaleFormat Format
        {
            get { return (ColorScaleFormat)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ColorScaleFormatCondition();
        }
    }
}
