// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridSummaryItemCollection. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItemCollection : ObservableCollectionCore<GridSummaryItem>
    {
    }
}
