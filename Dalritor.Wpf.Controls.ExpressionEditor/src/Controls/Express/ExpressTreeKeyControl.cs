/*
 * Extends the tree control for items that carry string keys, using a key-to-node map for lookups.
 * DataSource reads back the checked nodes' items and, when assigned, checks the nodes whose keys
 * match. AllData and IsAllData report over every mapped node. AddItem, EditItem and RemoveItem
 * apply an editor result or a removal, focus the resulting or neighbouring node, and then refresh
 * the toolbar.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.Controls.Express
{
    public abstract class ExpressTreeKeyControl<T> : ExpressTreeControl<T> where T : class, IKeyObject
    {
        /// <summary>
        /// The shown code only removes entries from this map. The casts in this class assume that
        /// each mapped node's Tag is a T.
        /// </summary>
        protected readonly Dictionary<string, TreeListNode> KeyToNodeMap = new Dictionary<string, TreeListNode>();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<T> DataSource
        {
            get => this.KeyToNodeMap.Values.Where<TreeListNode>(node => node.Checked).Select<TreeListNode, T>(node => (T)node.Tag).ToList<T>();
            set
            {
                // Assigning only checks nodes: unknown keys are skipped and already-checked nodes
                // stay checked. For example, with a, b and c mapped and a checked, assigning [b,
                // x] leaves a and b checked.
                foreach (T obj in value)
                {
                    if (this.KeyToNodeMap.ContainsKey(obj.Key))
                        this.SetValue(obj);
                }
                this.RefreshToolbar();
            }
        }

        public List<T> AllData => this.KeyToNodeMap.Values.Select<TreeListNode, T>(node => (T)node.Tag).ToList<T>();

        /// <summary>
        /// With an empty map, All returns true.
        /// </summary>
        public bool IsAllData => this.KeyToNodeMap.All<KeyValuePair<string, TreeListNode>>(pair => pair.Value.Checked);

        protected virtual void SetValue(T value) => this.KeyToNodeMap[value.Key].Checked = true;

        public void AddItem(System.Func<T> editorFunc)
        {
            T data = editorFunc();
            // A null result from the editor is treated as a cancel, so nothing is added and focus
            // stays where it was.
            if (data == null)
                return;
            this.TreeList.FocusedNode = this.AddNode(data);
            this.RefreshToolbar();
        }

        protected abstract TreeListNode AddNode(T data);

        /// <summary>
        /// By default, the target collection is ignored and the call falls back to AddNode(data).
        /// </summary>
        protected virtual TreeListNode AddNode(TreeListNodes nodes, T data) => this.AddNode(data);

        protected abstract TreeListNode EditNode(TreeListNode node, T data);

        public void EditItem(TreeListNode node, System.Func<T, T> editorFunc)
        {
            T currentData = (T)node.Tag;
            T data = editorFunc(currentData);
            if (data == null)
                return;
            this.TreeList.FocusedNode = this.EditNode(node, data);
            this.RefreshToolbar();
        }

        public void RemoveItem(TreeListNode node)
        {
            T tag = (T)node.Tag;
            // The neighbours' keys are read before removal. Focus then goes to the next sibling,
            // or failing that the previous one, found again through the map.
            TreeListNode prevNode = node.PrevNode;
            string prevKey = prevNode != null ? ((T)prevNode.Tag).Key : null;
            TreeListNode nextNode = node.NextNode;
            string nextKey = nextNode != null ? ((T)nextNode.Tag).Key : null;
            this.RemoveNode(node);
            if (nextKey != null)
                this.TreeList.FocusedNode = this.KeyToNodeMap[nextKey];
            else if (prevKey != null)
                this.TreeList.FocusedNode = this.KeyToNodeMap[prevKey];
            this.RefreshToolbar();
        }

        protected virtual void RemoveNode(TreeListNode node)
        {
            // The map entries for the node and its descendants go first; the node is then removed
            // from its parent's collection or from the root.
            this.RemoveKeys(node);
            if (node.ParentNode != null)
                node.ParentNode.Nodes.Remove(node);
            else
                node.TreeList.Nodes.Remove(node);
        }

        /// <summary>
        /// Recursing through the children removes every descendant's key along with the node's own.
        /// </summary>
        private void RemoveKeys(TreeListNode node)
        {
            this.KeyToNodeMap.Remove(((T)node.Tag).Key);
            foreach (TreeListNode child in node.Nodes)
                this.RemoveKeys(child);
        }
    }
}
