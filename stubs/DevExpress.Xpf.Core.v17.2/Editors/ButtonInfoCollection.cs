// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ButtonInfoCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Editors
{
    public class ButtonInfoCollection : ObservableCollection<ButtonInfoBase>
    {
    }
}
