// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.Container. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>The area that holds the content of a group box; it draws nothing of its own.</summary>
    public class Container : Decorator
    {
    }
}
