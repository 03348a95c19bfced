// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.NewTokenPosition. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    /// <summary>Where a token editor adds the token being typed.</summary>
    public enum NewTokenPosition
    {
        None,
        Near,
        Far
    }
}
