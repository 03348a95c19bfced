// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNode (DevExpress 17.2 WinForms, not served here):
// a node of a tree list: its values by column field name, its children, its check mark.
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private bool _expanded;

        internal TreeListNode(TreeList treeList, TreeListNode parentNode, TreeListNodes owner)
        {
            TreeList = treeList;
            ParentNode = parentNode;
            Owner = owner;
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public TreeListNodes Nodes { get; }

        public object Tag { get; set; }

        public bool Checked { get; set; }

        /// <summary>Expanding asks the tree's BeforeExpand handlers first; a handler may refuse.</summary>
        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (value == _expanded)
                    return;
                if (value && TreeList != null && !TreeList.RaiseBeforeExpand(this))
                    return;
                _expanded = value;
            }
        }

        public TreeListNode PrevNode
        {
            get
            {
                int index = Owner.IndexOf(this);
                return index > 0 ? Owner[index - 1] : null;
            }
        }

        public TreeListNode NextNode
        {
            get
            {
                int index = Owner.IndexOf(this);
                return index >= 0 && index < Owner.Count - 1 ? Owner[index + 1] : null;
            }
        }

        /// <summary>The node's value in the column with the given field name; null when none was set.</summary>
        public object this[string fieldName]
        {
            get
            {
                object value;
                return _values.TryGetValue(fieldName, out value) ? value : null;
            }
            set => _values[fieldName] = value;
        }

        internal TreeListNodes Owner { get; }
    }
}
