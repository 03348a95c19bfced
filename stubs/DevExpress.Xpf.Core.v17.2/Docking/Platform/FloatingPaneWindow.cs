// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Platform.FloatingPaneWindow. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Docking.Platform
{
    /// <summary>The window that holds a floating group.</summary>
    public class FloatingPaneWindow : Window
    {
    }
}
