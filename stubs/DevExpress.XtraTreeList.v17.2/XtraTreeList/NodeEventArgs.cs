// Stand-in for DevExpress.XtraTreeList.NodeEventArgs (DevExpress 17.2 WinForms, not served here).
using System;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }
}
