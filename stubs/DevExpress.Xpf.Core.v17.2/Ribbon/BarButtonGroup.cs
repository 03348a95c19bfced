// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.BarButtonGroup. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A group of buttons shown as one item.</summary>
    [ContentProperty("ItemLinks")]
    public class BarButtonGroup : BarItem
    {
        public BarButtonGroup()
        {
            ItemLinks = new BarItemLinkCollection();
            AdoptLinks();
        }

        public BarItemLinkCollection ItemLinks { get; }

        public override BarItemLink CreateLink()
        {
            return new BarButtonGroupLink { Item = this };
        }

        private void AdoptLinks()
        {
            LogicalChildHelper.Follow(ItemLinks, AddLogicalChild, RemoveLogicalChild);
        }
    }
}
