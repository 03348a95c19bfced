// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListRowData. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid
{
    /// <summary>The data of a row that a row's elements are bound to.</summary>
    public class TreeListRowData : RowData
    {
        public TreeListRowData(int rowHandle, object row, TreeListNode node) : base(rowHandle, row)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }
}
