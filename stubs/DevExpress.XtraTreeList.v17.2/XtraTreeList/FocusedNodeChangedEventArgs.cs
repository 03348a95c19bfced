// Stand-in for DevExpress.XtraTreeList.FocusedNodeChangedEventArgs (DevExpress 17.2 WinForms, not served here).
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
            : base(node)
        {
            OldNode = oldNode;
        }

        public TreeListNode OldNode { get; }
    }
}
