// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>The base of layout panels: a panel with padding that stacks its children.</summary>
    public abstract class LayoutControlBase : StackPanel
    {
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register(nameof(Padding), typeof(Thickness), typeof(LayoutControlBase), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty ItemSpaceProperty =
            DependencyProperty.Register(nameof(ItemSpace), typeof(double), typeof(LayoutControlBase), new PropertyMetadata(4d));

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public double ItemSpace
        {
            get { return (double)GetValue(ItemSpaceProperty); }
            set { SetValue(ItemSpaceProperty, value); }
        }
    }
}
