// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Data.TreeList.TreeListNodeBase. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Data.TreeList
{
    /// <summary>The base of tree nodes that a tree data controller sorts.</summary>
    public abstract class TreeListNodeBase
    {
    }
}
