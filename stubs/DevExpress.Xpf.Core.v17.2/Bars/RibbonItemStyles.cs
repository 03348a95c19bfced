// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.RibbonItemStyles. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Bars
{
    /// <summary>How an item is shown in a ribbon group.</summary>
    [System.Flags]
    public enum RibbonItemStyles
    {
        Default = 0,
        Large = 1,
        SmallWithText = 2,
        SmallWithoutText = 4,
        All = Large | SmallWithText | SmallWithoutText
    }
}
