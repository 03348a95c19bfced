// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPageCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonPageCollection : ObservableCollection<RibbonPage>
    {
    }
}
