// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.IconSetFormat. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    /// <summary>An icon set: its elements, in order, and how their thresholds are read.</summary>
    public class IconSetFormat : Freezable
    {
        public static readonly DependencyProperty ElementThresholdTypeProperty =
            DependencyProperty.Register(nameof(ElementThresholdType), typeof(ConditionalFormattingValueType), typeof(IconSetFormat));

        public IconSetFormat()
        {
            Elements = new IconSetElementCollection();
        }

        public IconSetElementCollection Elements { get; }

        public ConditionalFormattingValueType ElementThresholdType
        {
            get { return (ConditionalFormattingValueType)GetValue(ElementThresholdTypeProperty); }
            set { SetValue(ElementThresholdTypeProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new IconSetFormat();
        }
    }
}
