// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.PropertyGrid.ValidateCellEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.PropertyGrid
{
    public delegate void ValidateCellEventHandler(object sender, ValidateCellEventArgs e);
}
