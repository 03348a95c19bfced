// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.DXTabItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>A tab of a <see cref="DXTabControl"/>; here a plain WPF tab item.</summary>
    public class DXTabItem : TabItem
    {
    }
}
