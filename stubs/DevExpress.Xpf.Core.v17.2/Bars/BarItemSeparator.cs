// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarItemSeparator. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    /// <summary>A separator between items.</summary>
    public class BarItemSeparator : BarItem
    {
    }
}
