/*
 * Shows an entity type and all of its descendant types as a checkable tree in a DevExpress
 * TreeList, and offers a single "check all" command. Setting EntityType clears the tree and the
 * name-to-node map, adds the type as the root, then walks child types recursively, sorted by
 * caption, and finally expands every node. Each node carries the type in its Tag and is registered
 * in KeyToNodeMap under the type's Name. The BeforeCheckNode handler blocks any change away from
 * Checked when no other mapped node is checked, so the user cannot leave the selection empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Controls.Express;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Controls.UI;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    public class ExpressTreeChildTypesSelectControl : ExpressTreeKeyControl<EntityType>
    {
        /// <summary>
        /// Backing field for EntityType; read again by RebuildTree when it builds the child levels.
        /// </summary>
        private EntityType _entityType;

        public ExpressTreeChildTypesSelectControl()
        {
            this.TreeList.Columns.AddField("DisplayTypeName").Visible = true;
            TreeList.BeforeCheckNode += TreeListOnBeforeCheckNode;
            CommandProvider = new ExpressTreeChildTypesSelectControlCommandProvider(this);
        }

        /// <summary>
        /// Every assignment rebuilds the whole tree, even when the same type is assigned again.
        /// </summary>
        public EntityType EntityType { get { return this._entityType; } set { this._entityType = value; this.RebuildTree(); } }

        /// <summary>
        /// For a type A with children C and B, the result is A, then B, then C (ordered by
        /// caption), each with its own subtree, all expanded.
        /// </summary>
        private void RebuildTree()
        {
            this.TreeList.ClearNodes();
            // AddNode registers every type under its Name, so the map has to be emptied together
            // with the nodes or stale entries would remain.
            this.KeyToNodeMap.Clear();

            if (this.EntityType != null)
            {
                TreeListNode entityTypeNode = this.AddNode(this.TreeList.Nodes, this.EntityType);

                this.BuildTreeLevel(entityTypeNode.Nodes, this._entityType);
            }

            // Runs even when EntityType is null, on the empty tree.
            this.TreeList.ExpandAll();
        }

        private void BuildTreeLevel(TreeListNodes nodes, EntityType parentType)
        {
            var childTypes = parentType.GetChildTypes(false).OrderBy(type => type.GetCaption());

            foreach(var childType in childTypes)
            {
                TreeListNode child = this.AddNode(nodes, childType);

                // Depth-first recursion, so each child's whole subtree is added before its next
                // sibling.
                this.BuildTreeLevel(child.Nodes, childType);
            }
        }

        protected override TreeListNode AddNode(EntityType data)
        {
            return this.AddNode(this.TreeList.Nodes, data);
        }

        protected override TreeListNode AddNode(TreeListNodes nodes, EntityType data)
        {
            TreeListNode node = nodes.Add(data);

            node["DisplayTypeName"] = data.GetCaption();
            node.Tag = data;
            // This map is what the check handler scans and what identifies nodes by type name.
            this.KeyToNodeMap.Add(data.Name, node);

            return node;
        }

        protected override TreeListNode EditNode(TreeListNode node, EntityType data)
        {
            // The tree is only rebuilt from EntityType, never edited node by node.
            throw new System.InvalidOperationException();
        }

        #region Checked

        private void TreeListOnBeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            // Разрешать изменения открытых
            if (e.State == CheckState.Checked)
            {
                return;
            }

            // Запретить делать пустыми
            if (this.KeyToNodeMap.Values.Where(node => node != e.Node && node.Checked).ToArray().Length != 0)
            {
                return;
            }

            // Reached only when this node is the last checked one, so the change away from Checked
            // is refused.
            e.CanCheck = false;
        }

        #endregion
    }

    /// <summary>
    /// Supplies the toolbar and menu commands for the tree control; it keeps the concrete control
    /// so that its commands can call CheckAllNodes.
    /// </summary>
    internal class ExpressTreeChildTypesSelectControlCommandProvider : ExpressTreeControlCommandProvider
    {
        private readonly ExpressTreeChildTypesSelectControl _control;

        public ExpressTreeChildTypesSelectControlCommandProvider(ExpressTreeChildTypesSelectControl control) : base(control)
        {
            this._control = control;
        }

        public override IEnumerable<ICommand> GetCommands(object sender, DataEventArgs<object> context)
        {

            // A single command, which checks every node.
            List<ICommand> result = new List<ICommand>
            {
                new DelegateCommand(
                    "11_checkAll",
                    () => {this._control.CheckAllNodes();},
                    Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/Check_16.png", "Dalritor.Common.Resource"),
                    Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/Check_32.png", "Dalritor.Common.Resource"),
                    Dalritor.Common.Resource.Properties.Resources.BaseActions_CheckAll)
            };
            return result;
        }

        public override ICommand GetDefaultCommand(object sender, DataEventArgs<object> context)
        {
            // There is no default action, so a neutral command object is returned instead of null.
            return DummyCommand.Instance;
        }
    }
}
