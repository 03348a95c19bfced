// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CustomRowAppearanceEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Grid
{
    public delegate void CustomRowAppearanceEventHandler(object sender, CustomRowAppearanceEventArgs e);
}
