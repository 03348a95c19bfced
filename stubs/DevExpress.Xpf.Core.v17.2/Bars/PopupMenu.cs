// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.PopupMenu. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>A popup menu: its items, links and the source that its links are made from.</summary>
    [ContentProperty("Items")]
    public class PopupMenu : BarPopupBase
    {
        public static readonly DependencyProperty ItemLinksSourceProperty =
            DependencyProperty.Register(nameof(ItemLinksSource), typeof(IEnumerable), typeof(PopupMenu));

        public PopupMenu()
        {
            Items = new CommonBarItemCollection();
            ItemLinks = new BarItemLinkCollection();
        }

        public CommonBarItemCollection Items { get; }

        public BarItemLinkCollection ItemLinks { get; }

        public IEnumerable ItemLinksSource
        {
            get { return (IEnumerable)GetValue(ItemLinksSourceProperty); }
            set { SetValue(ItemLinksSourceProperty, value); }
        }
    }
}
