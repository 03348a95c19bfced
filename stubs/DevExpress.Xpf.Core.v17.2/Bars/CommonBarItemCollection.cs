// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.CommonBarItemCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Bars
{
    /// <summary>The items and links of a menu, sub-item or ribbon group.</summary>
    public class CommonBarItemCollection : ObservableCollection<IBarManagerControllerAction>
    {
    }
}
