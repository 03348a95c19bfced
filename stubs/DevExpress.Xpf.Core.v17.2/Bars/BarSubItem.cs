// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarSubItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>An item that opens a sub-menu of the items it holds.</summary>
    [ContentProperty("Items")]
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            Items = new CommonBarItemCollection();
            ItemLinks = new BarItemLinkCollection();
            AdoptItems(Items);
            AdoptItems(ItemLinks);
        }

        public CommonBarItemCollection Items { get; }

        public BarItemLinkCollection ItemLinks { get; }

        public override BarItemLink CreateLink()
        {
            return new BarSubItemLink { Item = this };
        }
    }
}
