// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.BestFitArea. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid
{
    [System.Flags]
    public enum BestFitArea
    {
        None = 0,
        Header = 1,
        Rows = 2,
        GroupFooter = 4,
        TotalSummary = 8,
        GroupSummary = 16,
        All = Header | Rows | GroupFooter | TotalSummary | GroupSummary
    }
}
