// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarItemLinkControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    /// <summary>The element that shows a link in a bar (none is shown here).</summary>
    public class BarItemLinkControl : Control
    {
        public static readonly DependencyProperty LinkProperty =
            DependencyProperty.Register(nameof(Link), typeof(BarItemLink), typeof(BarItemLinkControl));

        public BarItemLink Link
        {
            get { return (BarItemLink)GetValue(LinkProperty); }
            set { SetValue(LinkProperty, value); }
        }
    }
}
