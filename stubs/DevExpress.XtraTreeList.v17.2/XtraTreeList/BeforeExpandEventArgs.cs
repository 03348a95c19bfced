// Stand-in for DevExpress.XtraTreeList.BeforeExpandEventArgs (DevExpress 17.2 WinForms, not served here).
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node)
            : base(node)
        {
        }

        public bool CanExpand { get; set; } = true;
    }
}
