// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Base.DockOperation. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Docking.Base
{
    public enum DockOperation
    {
        Dock,
        Float,
        Close,
        Restore,
        Hide,
        Pin,
        Unpin,
        Undock,
        Merge,
        Move,
        Reorder,
        Resize
    }
}
