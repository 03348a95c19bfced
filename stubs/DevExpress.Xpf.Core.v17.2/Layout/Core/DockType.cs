// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Layout.Core.DockType. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Layout.Core
{
    public enum DockType
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Fill
    }
}
