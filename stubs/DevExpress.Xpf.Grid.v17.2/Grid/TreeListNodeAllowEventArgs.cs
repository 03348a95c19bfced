// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListNodeAllowEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A node about to change (expand, collapse...): Allow says whether it may.</summary>
    public class TreeListNodeAllowEventArgs : TreeListNodeEventArgs
    {
        public TreeListNodeAllowEventArgs(TreeListNode node) : base(node)
        {
            Allow = true;
        }

        public bool Allow { get; set; }
    }
}
