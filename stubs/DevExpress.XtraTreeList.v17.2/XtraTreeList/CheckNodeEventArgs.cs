// Stand-in for DevExpress.XtraTreeList.CheckNodeEventArgs (DevExpress 17.2 WinForms, not served here):
// a node about to get the check state State; a handler may forbid it.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState state)
            : base(node)
        {
            State = state;
        }

        public CheckState State { get; set; }

        public bool CanCheck { get; set; } = true;
    }
}
