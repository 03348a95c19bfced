// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.ColorScaleFormat. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    /// <summary>Colours for the lowest, middle and highest values of a colour scale.</summary>
    public class ColorScaleFormat : Freezable
    {
        public static readonly DependencyProperty ColorMinProperty =
            DependencyProperty.Register(nameof(ColorMin), typeof(Color), typeof(ColorScaleFormat));

        public static readonly DependencyProperty ColorMiddleProperty =
            DependencyProperty.Register(nameof(ColorMiddle), typeof(Color?), typeof(ColorScaleFormat));

        public static readonly DependencyProperty ColorMaxProperty =
            DependencyProperty.Register(nameof(ColorMax), typeof(Color), typeof(ColorScaleFormat));

        public Color ColorMin
        {
            get { return (Color)GetValue(ColorMinProperty); }
            set { SetValue(ColorMinProperty, value); }
        }

        public Color? ColorMiddle
        {
            get { return (Color?)GetValue(ColorMiddleProperty); }
            set { SetValue(ColorMiddleProperty, value); }
        }

        public Color ColorMax
        {
            get { return (Color)GetValue(ColorMaxProperty); }
            set { SetValue(ColorMaxProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ColorScaleFormat();
        }
    }
}
