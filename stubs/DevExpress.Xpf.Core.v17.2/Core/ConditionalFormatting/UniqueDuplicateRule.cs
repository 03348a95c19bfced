// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.UniqueDuplicateRule. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum UniqueDuplicateRule
    {
        Unique,
        Duplicate
    }
}
