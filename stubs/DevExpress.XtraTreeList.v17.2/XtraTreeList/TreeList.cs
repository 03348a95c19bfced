// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress 17.2 WinForms, not served here):
// a plain Control holding columns and a tree of nodes; it draws nothing. Focusing a node raises
// FocusedNodeChanged, expanding a node raises BeforeExpand first (a handler may fill its children).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control, ISupportInitialize
    {
        private TreeListNode _focusedNode;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection();
        }

        public TreeListNodes Nodes { get; }

        public TreeListColumnCollection Columns { get; }

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();

        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();

        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public event BeforeExpandEventHandler BeforeExpand;

        public event CheckNodeEventHandler BeforeCheckNode;

        public event NodeEventHandler AfterCheckNode;

        public TreeListNode FocusedNode
        {
            get => _focusedNode;
            set
            {
                if (value == _focusedNode)
                    return;
                TreeListNode oldNode = _focusedNode;
                _focusedNode = value;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(oldNode, value));
            }
        }

        public void ClearNodes()
        {
            Nodes.Clear();
        }

        public void ExpandAll()
        {
            foreach (TreeListNode node in AllNodes())
                node.Expanded = true;
        }

        public void CheckAll()
        {
            foreach (TreeListNode node in AllNodes())
                node.Checked = true;
        }

        public void UncheckAll()
        {
            foreach (TreeListNode node in AllNodes())
                node.Checked = false;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Asks the BeforeExpand handlers whether a node may be expanded.</summary>
        internal bool RaiseBeforeExpand(TreeListNode node)
        {
            var args = new BeforeExpandEventArgs(node);
            BeforeExpand?.Invoke(this, args);
            return args.CanExpand;
        }

        /// <summary>Called when a node leaves the tree: a removed focused node loses the focus.</summary>
        internal void OnNodeRemoved(TreeListNode node)
        {
            for (TreeListNode current = _focusedNode; current != null; current = current.ParentNode)
            {
                if (current == node)
                {
                    FocusedNode = null;
                    return;
                }
            }
        }

        /// <summary>Every node, parents before their children, snapshot first so handlers may change the tree.</summary>
        private List<TreeListNode> AllNodes()
        {
            var result = new List<TreeListNode>();
            var pending = new Stack<TreeListNode>();
            for (int i = Nodes.Count - 1; i >= 0; i--)
                pending.Push(Nodes[i]);
            while (pending.Count > 0)
            {
                TreeListNode node = pending.Pop();
                result.Add(node);
                for (int i = node.Nodes.Count - 1; i >= 0; i--)
                    pending.Push(node.Nodes[i]);
            }
            return result;
        }
    }
}
