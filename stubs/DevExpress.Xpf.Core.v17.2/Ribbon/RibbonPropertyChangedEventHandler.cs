// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPropertyChangedEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Ribbon
{
    public delegate void RibbonPropertyChangedEventHandler(object sender, RibbonPropertyChangedEventArgs e);
}
