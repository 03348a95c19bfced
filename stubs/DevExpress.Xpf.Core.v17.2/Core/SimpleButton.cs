// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.SimpleButton. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>A push button; here a plain WPF button.</summary>
    public class SimpleButton : Button
    {
    }
}
