// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.SuperTip. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Bars
{
    /// <summary>A rich tooltip made of header, text and separator items.</summary>
    public class SuperTip
    {
        public SuperTip()
        {
            Items = new ObservableCollection<SuperTipItemBase>();
        }

        public ObservableCollection<SuperTipItemBase> Items { get; }
    }
}
