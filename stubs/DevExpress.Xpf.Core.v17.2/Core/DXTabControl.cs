// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.DXTabControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>A tab control; here a plain WPF tab control.</summary>
    public class DXTabControl : TabControl
    {
    }
}
