// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPageGroup. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A group of a ribbon page: its caption, its items and links.</summary>
    [ContentProperty("Items")]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPageGroup));

        public RibbonPageGroup()
        {
            Items = new CommonBarItemCollection();
            ItemLinks = new BarItemLinkCollection();
            LogicalChildHelper.Follow(Items, AddLogicalChild, RemoveLogicalChild);
            LogicalChildHelper.Follow(ItemLinks, AddLogicalChild, RemoveLogicalChild);
        }

        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public CommonBarItemCollection Items { get; }

        public BarItemLinkCollection ItemLinks { get; }
    }
}
