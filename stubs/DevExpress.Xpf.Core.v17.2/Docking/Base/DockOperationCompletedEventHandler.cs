// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Base.DockOperationCompletedEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Docking;

namespace DevExpress.Xpf.Docking.Base
{
    public delegate void DockOperationCompletedEventHandler(object sender, DockOperationCompletedEventArgs e);
}
