// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarItemLinkBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Bars
{
    /// <summary>The base of links: a place where an item is shown.</summary>
    public abstract class BarItemLinkBase : FrameworkContentElement, IBarManagerControllerAction
    {
    }
}
