/*
 * Dialog that lets the user pick one property of an entity type, at any depth, as a sort key. Init
 * fills the root level of a tree. Reference-typed properties get a placeholder child so they can
 * be expanded, and the BeforeExpand handler replaces that placeholder with the real next level on
 * demand. Each built node is recorded by its dotted path. The Value setter uses that record to
 * expand ancestors and focus a preselected property, and the Value getter turns the focused node
 * back into a sort entry with the kept order.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    public partial class CreateListFunctionSortSelectForm : XtraForm
    {
        private EntityType _dataSourceType;
        /// <summary>
        /// Maps a dotted property path such as "Owner.Address" to its tree node. It is filled only
        /// as levels are built, so deep paths are absent until their parents are expanded.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, TreeListNode> _keyToNodeMap = new System.Collections.Generic.Dictionary<string, TreeListNode>();
        /// <summary>
        /// Order handed back by Value: it stays 1 for a new entry and takes the incoming order when
        /// an existing entry is edited.
        /// </summary>
        private int _order = 1;

        public CreateListFunctionSortSelectForm()
        {
            InitializeComponent();
            propertiesTree.Columns.AddField("Name").Visible = true;
        }

        public void Init(EntityType entityType)
        {
            _dataSourceType = entityType;
            _keyToNodeMap.Clear();
            BuildTreeLevel(propertiesTree.Nodes, _dataSourceType, null);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CreateListFunctionSort Value
        {
            get
            {
                var selectedPropertyInfo = (CombinedEntityPropertyInfo)propertiesTree.FocusedNode.Tag;
                return new CreateListFunctionSort
                {
                    PropertyInfo = selectedPropertyInfo,
                    Order = _order
                };
            }
            set
            {
                if (value == null)
                    return;
                _order = value.Order;
                //раскрываем ветку дерева
                //чтобы нашелся конечный элемент 
                if (!_keyToNodeMap.ContainsKey(value.PropertyInfo.Name))
                {
                    // Each ancestor prefix is expanded in turn so its children get built. For
                    // "Owner.Address.City" this expands "Owner" and then "Owner.Address", and it
                    // stops early if a prefix has no node.
                    var path = value.PropertyInfo.Name.Split('.');
                    var searchKey = path[0];

                    for (var index = 1; index < path.Length; index++)
                    {
                        if (!_keyToNodeMap.ContainsKey(searchKey))
                            return;
                        _keyToNodeMap[searchKey].Expanded = true;
                        searchKey = searchKey + "." + path[index];
                    }
                }
                if (!_keyToNodeMap.ContainsKey(value.PropertyInfo.Name))
                    return;
                propertiesTree.FocusedNode = _keyToNodeMap[value.PropertyInfo.Name];
            }
        }

        private void PropertiesTreeBeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // A single child tagged with a string is the placeholder from BuildTreeLevel. Once
            // real children exist this check fails, so a level is built at most once.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag is string)
            {
                var parentPropertyInfo = (CombinedEntityPropertyInfo)e.Node.Tag;
                e.Node.Nodes.Clear();
                BuildTreeLevel(e.Node.Nodes, parentPropertyInfo.PropertyType, parentPropertyInfo.Name);
            }
        }

        private void BuildTreeLevel(TreeListNodes nodes, EntityType parentType, string path)
        {
            var properties = parentType.GetProperties(true).OrderBy(prop => PropertyUIHelper.GetCaption(prop));

            foreach (var propertyInfo in properties)
            {
                var currentPath = path != null ? (path + "." + propertyInfo.Name) : propertyInfo.Name;
                // The info is built from the root type and the full path rather than from
                // parentType; its Name is both the map key and the prefix for child paths.
                var propertyEntity = new CombinedEntityPropertyInfo(_dataSourceType, currentPath);
                var node = nodes.Add(propertyEntity);
                node["Name"] = propertyEntity.Caption;
                node.Tag = propertyEntity;
                _keyToNodeMap.Add(propertyEntity.Name, node);
                //дочерних для простых типов не рисуем
                if (propertyInfo.PropertyType.IsReferenceType)
                {
                    var childNode = node.Nodes.Add(string.Empty);
                    childNode.Tag = string.Empty;
                }
            }
        }

        private void PropertiesTreeFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            okButton.Enabled = e.Node != null;
        }
    }
}
