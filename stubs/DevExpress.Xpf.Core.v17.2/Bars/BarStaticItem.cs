// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarStaticItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    /// <summary>An item that shows text only.</summary>
    public class BarStaticItem : BarItem
    {
    }
}
