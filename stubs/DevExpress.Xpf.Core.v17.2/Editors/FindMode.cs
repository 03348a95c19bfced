// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.FindMode. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    /// <summary>When a search or lookup runs: as the text is typed, or on a click of the find button.</summary>
    public enum FindMode
    {
        Default,
        Always,
        FindClick
    }
}
