// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListNode. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A node of a tree list: the row it shows (Content), its child nodes and its state.</summary>
    public class TreeListNode : DevExpress.Data.TreeList.TreeListNodeBase
    {
        private bool? _isChecked = false;

        public TreeListNode()
        {
            Nodes = new TreeListNodeCollection();
            Nodes.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (TreeListNode node in e.NewItems)
                    {
                        node.ParentNode = this;
                        node.View = View;
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (TreeListNode node in e.OldItems)
                    {
                        node.ParentNode = null;
                    }
                }
            };
        }

        public TreeListNode(object content) : this()
        {
            Content = content;
        }

        public object Content { get; set; }

        public TreeListNodeCollection Nodes { get; }

        public TreeListNode ParentNode { get; private set; }

        public bool IsExpanded { get; set; }

        public object Tag { get; set; }

        public ImageSource Image { get; set; }

        /// <summary>The check state; changing it raises the view's NodeCheckStateChanged.</summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                {
                    return;
                }

                _isChecked = value;
                View?.OnNodeCheckStateChanged(this);
            }
        }

        public bool HasChildren
        {
            get { return Nodes.Count > 0; }
        }

        /// <summary>The depth of the node: 0 for a root node.</summary>
        public int Level
        {
            get { return ParentNode == null ? 0 : ParentNode.Level + 1; }
        }

        /// <summary>The handle of the node's row among the rows shown, or InvalidRowHandle when it is hidden.</summary>
        public int RowHandle
        {
            get { return View == null ? DataControlBase.InvalidRowHandle : View.GetRowHandleByNode(this); }
        }

        public TreeListNode NextNode
        {
            get
            {
                var siblings = ParentNode == null ? View?.Nodes : ParentNode.Nodes;
                var index = siblings == null ? -1 : siblings.IndexOf(this);
                return index < 0 || index + 1 >= siblings.Count ? null : siblings[index + 1];
            }
        }

        public TreeListNode PrevNode
        {
            get
            {
                var siblings = ParentNode == null ? View?.Nodes : ParentNode.Nodes;
                var index = siblings == null ? -1 : siblings.IndexOf(this);
                return index <= 0 ? null : siblings[index - 1];
            }
        }

        public TreeListView View { get; internal set; }

        public TreeListNode GetRootParentNode()
        {
            var node = this;

            while (node.ParentNode != null)
            {
                node = node.ParentNode;
            }

            return node;
        }

        public void ExpandAll()
        {
            IsExpanded = true;

            foreach (var node in Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>The node and all its descendants, depth first.</summary>
        internal IEnumerable<TreeListNode> SelfAndDescendants()
        {
            yield return this;

            foreach (var descendant in Nodes.SelectMany(n => n.SelfAndDescendants()))
            {
                yield return descendant;
            }
        }
    }
}
