// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridMenuType. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid
{
    public enum GridMenuType
    {
        Column,
        RowCell,
        GroupPanel,
        TotalSummary,
        FixedTotalSummary,
        GroupRow
    }
}
