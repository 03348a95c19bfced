// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListNodeEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A node of a tree list.</summary>
    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }

        /// <summary>The row (item) of the node.</summary>
        public object Row
        {
            get { return Node?.Content; }
        }
    }
}
