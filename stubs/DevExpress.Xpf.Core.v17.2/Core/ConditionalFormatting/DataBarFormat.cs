// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.DataBarFormat. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    /// <summary>The brushes of a data bar.</summary>
    public class DataBarFormat : Freezable
    {
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(DataBarFormat));

        public static readonly DependencyProperty FillNegativeProperty =
            DependencyProperty.Register(nameof(FillNegative), typeof(Brush), typeof(DataBarFormat));

        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register(nameof(BorderBrush), typeof(Brush), typeof(DataBarFormat));

        public static readonly DependencyProperty BorderBrushNegativeProperty =
            DependencyProperty.Register(nameof(BorderBrushNegative), typeof(Brush), typeof(DataBarFormat));

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public Brush FillNegative
        {
            get { return (Brush)GetValue(FillNegativeProperty); }
            set { SetValue(FillNegativeProperty, value); }
        }

        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public Brush BorderBrushNegative
        {
            get { return (Brush)GetValue(BorderBrushNegativeProperty); }
            set { SetValue(BorderBrushNegativeProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DataBarFormat();
        }
    }
}
