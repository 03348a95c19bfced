// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.GlyphKind. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    public enum GlyphKind
    {
        None,
        User,
        Regular,
        DropDown,
        Cancel,
        Apply,
        Undo,
        Redo,
        Search,
        Refresh,
        Edit,
        Add,
        Plus,
        Minus,
        Next,
        Prev,
        Left,
        Right,
        Up,
        Down,
        Options,
        View,
        Download
    }
}
