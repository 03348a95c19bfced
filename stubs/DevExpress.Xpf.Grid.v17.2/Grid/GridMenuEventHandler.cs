// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridMenuEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Grid
{
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
}
