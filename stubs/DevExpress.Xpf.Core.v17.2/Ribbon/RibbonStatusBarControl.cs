// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonStatusBarControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>The status bar of a ribbon window; it draws nothing.</summary>
    public class RibbonStatusBarControl : Control
    {
    }
}
