// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridSummaryItemAlignment. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid
{
    public enum GridSummaryItemAlignment
    {
        Default,
        Left,
        Right
    }
}
