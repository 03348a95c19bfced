// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.FloatGroup. It draws nothing of its own;
// only the members that the parts call are here.

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    /// <summary>A group that floats in a window of its own.</summary>
    public class FloatGroup : LayoutGroup
    {
    }
}
