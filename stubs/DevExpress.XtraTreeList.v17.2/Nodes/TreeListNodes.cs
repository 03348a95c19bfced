// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNodes (DevExpress 17.2 WinForms, not served here):
// the child nodes of a tree list or of a node.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private readonly TreeList _treeList;
        private readonly TreeListNode _parentNode;

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            _treeList = treeList;
            _parentNode = parentNode;
        }

        public int Count => _nodes.Count;

        public TreeListNode this[int index] => _nodes[index];

        /// <summary>Adds a node for the given data; the node's values are then set by column field name.</summary>
        public TreeListNode Add(object nodeData)
        {
            var node = new TreeListNode(_treeList, _parentNode, this);
            _nodes.Add(node);
            return node;
        }

        public void Remove(TreeListNode node)
        {
            if (_nodes.Remove(node))
                _treeList?.OnNodeRemoved(node);
        }

        public void Clear()
        {
            foreach (TreeListNode node in _nodes.ToArray())
                Remove(node);
        }

        public int IndexOf(TreeListNode node)
        {
            return _nodes.IndexOf(node);
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
