// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarItemCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Bars
{
    /// <summary>The items of a <see cref="BarManager"/>.</summary>
    public class BarItemCollection : ObservableCollection<BarItem>
    {
    }
}
