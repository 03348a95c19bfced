// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.MaskType. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        DateTime,
        DateTimeAdvancingCaret,
        Numeric,
        RegEx,
        Regular,
        Simple,
        TimeSpan,
        TimeSpanAdvancingCaret
    }
}
