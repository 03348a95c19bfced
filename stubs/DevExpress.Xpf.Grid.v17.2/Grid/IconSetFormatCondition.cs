// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.IconSetFormatCondition. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    public class IconSetFormatCondition : IndicatorFormatConditionBase
    {
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(nameof(Format), typeof(IconSetFormat), typeof(IconSetFormatCondition));

        public IconSetFormat Format
        {
            get { return (IconSetFormat)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new IconSetFormatCondition();
        }
    }
}
