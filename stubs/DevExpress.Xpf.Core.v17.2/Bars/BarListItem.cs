// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarListItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    /// <summary>An item that stands for a list of items.</summary>
    public class BarListItem : BarItem
    {
        public static readonly DependencyProperty ItemLinksSourceProperty =
            DependencyProperty.Register(nameof(ItemLinksSource), typeof(IEnumerable), typeof(BarListItem));

        public IEnumerable ItemLinksSource
        {
            get { return (IEnumerable)GetValue(ItemLinksSourceProperty); }
            set { SetValue(ItemLinksSourceProperty, value); }
        }
    }
}
