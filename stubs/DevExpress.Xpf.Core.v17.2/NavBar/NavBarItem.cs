// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.NavBar.NavBarItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.NavBar
{
    /// <summary>An item of a navigation bar.</summary>
    public class NavBarItem : FrameworkContentElement
    {
    }
}
