// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.DXRibbonWindow. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A window with a ribbon; here a plain window.</summary>
    public class DXRibbonWindow : DXWindow
    {
    }
}
