// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.EditorPlacement. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    public enum EditorPlacement
    {
        None,
        EditBox,
        Popup
    }
}
