// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.IconSetElement. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    /// <summary>One icon of an icon set and the threshold from which it is shown.</summary>
    public class IconSetElement : Freezable
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(IconSetElement));

        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register(nameof(Threshold), typeof(double), typeof(IconSetElement));

        public static readonly DependencyProperty ThresholdComparisonTypeProperty =
            DependencyProperty.Register(nameof(ThresholdComparisonType), typeof(ThresholdComparisonType), typeof(IconSetElement));

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public double Threshold
        {
            get { return (double)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }

        public ThresholdComparisonType ThresholdComparisonType
        {
            get { return (ThresholdComparisonType)GetValue(ThresholdComparisonTypeProperty); }
            set { SetValue(ThresholdComparisonTypeProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new IconSetElement();
        }
    }
}
