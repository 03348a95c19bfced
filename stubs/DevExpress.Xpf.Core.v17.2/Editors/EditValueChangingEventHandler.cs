// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.EditValueChangingEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangingEventHandler(object sender, EditValueChangingEventArgs e);
}
