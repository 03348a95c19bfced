// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>How an editor made from settings places its content across.</summary>
    public enum EditSettingsHorizontalAlignment
    {
        Default,
        Left,
        Center,
        Right,
        Stretch
    }
}
