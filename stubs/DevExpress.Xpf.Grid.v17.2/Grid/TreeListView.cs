// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListView. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A tree view of a data control. Its nodes are built from the rows of the control: by key and
    /// parent fields (Selfreference), or from the child collection that ChildNodesPath names. The
    /// rows shown are the nodes of expanded parents, depth first, with row handles 0, 1, ...
    /// </summary>
    public class TreeListView : GridDataViewBase
    {
        public static readonly DependencyProperty KeyFieldNameProperty =
            DependencyProperty.Register(nameof(KeyFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(string.Empty, OnTreePropertyChanged));

        public static readonly DependencyProperty ParentFieldNameProperty =
            DependencyProperty.Register(nameof(ParentFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(string.Empty, OnTreePropertyChanged));

        public static readonly DependencyProperty ChildNodesPathProperty =
            DependencyProperty.Register(nameof(ChildNodesPath), typeof(string), typeof(TreeListView), new PropertyMetadata(string.Empty, OnTreePropertyChanged));

        public static readonly DependencyProperty TreeDerivationModeProperty =
            DependencyProperty.Register(nameof(TreeDerivationMode), typeof(TreeDerivationMode), typeof(TreeListView), new PropertyMetadata(TreeDerivationMode.Selfreference, OnTreePropertyChanged));

        public static readonly DependencyProperty ImageFieldNameProperty =
            DependencyProperty.Register(nameof(ImageFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CheckBoxFieldNameProperty =
            DependencyProperty.Register(nameof(CheckBoxFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(string.Empty, OnTreePropertyChanged));

        /// <summary>
        /// Read only when nodes are built, in NewNode. In this stub, ExpandNode and CollapseNode
        /// never write the expanded state back to the row. In DevExpress, this field is bound to
        /// the node's expanded state both ways.
        /// </summary>
        public static readonly DependencyProperty ExpandStateFieldNameProperty =
            DependencyProperty.Register(nameof(ExpandStateFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(string.Empty, OnTreePropertyChanged));

        public static readonly DependencyProperty ShowCheckboxesProperty =
            DependencyProperty.Register(nameof(ShowCheckboxes), typeof(bool), typeof(TreeListView));

        public static readonly DependencyProperty ShowNodeImagesProperty =
            DependencyProperty.Register(nameof(ShowNodeImages), typeof(bool), typeof(TreeListView));

        public static readonly DependencyProperty AutoExpandAllNodesProperty =
            DependencyProperty.Register(nameof(AutoExpandAllNodes), typeof(bool), typeof(TreeListView), new PropertyMetadata(false, OnTreePropertyChanged));

        /// <summary>
        /// In this stub, FilterMode and ExpandNodesOnFiltering only store a value, and no code here
        /// filters nodes. In DevExpress, the tree list filters its nodes, and these properties
        /// decide how it does so.
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty =
            DependencyProperty.Register(nameof(FilterMode), typeof(TreeListFilterMode), typeof(TreeListView), new PropertyMetadata(TreeListFilterMode.Auto));

        public static readonly DependencyProperty ExpandNodesOnFilteringProperty =
            DependencyProperty.Register(nameof(ExpandNodesOnFiltering), typeof(bool), typeof(TreeListView));

        public static readonly DependencyProperty FocusedNodeProperty =
            DependencyProperty.Register(nameof(FocusedNode), typeof(TreeListNode), typeof(TreeListView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFocusedNodeChanged));

        private TreeListDataProvider _dataProvider;
        private bool _nodesValid;
        private bool _syncingNode;

        public TreeListView()
        {
            Nodes = new TreeListNodeCollection();
        }

        /// <summary>The root nodes.</summary>
        public TreeListNodeCollection Nodes { get; }

        public string KeyFieldName
        {
            get { return (string)GetValue(KeyFieldNameProperty); }
            set { SetValue(KeyFieldNameProperty, value); }
        }

        public string ParentFieldName
        {
            get { return (string)GetValue(ParentFieldNameProperty); }
            set { SetValue(ParentFieldNameProperty, value); }
        }

        public string ChildNodesPath
        {
            get { return (string)GetValue(ChildNodesPathProperty); }
            set { SetValue(ChildNodesPathProperty, value); }
        }

        public TreeDerivationMode TreeDerivationMode
        {
            get { return (TreeDerivationMode)GetValue(TreeDerivationModeProperty); }
            set { SetValue(TreeDerivationModeProperty, value); }
        }

        public string ImageFieldName
        {
            get { return (string)GetValue(ImageFieldNameProperty); }
            set { SetValue(ImageFieldNameProperty, value); }
        }

        public string CheckBoxFieldName
        {
            get { return (string)GetValue(CheckBoxFieldNameProperty); }
            set { SetValue(CheckBoxFieldNameProperty, value); }
        }

        public string ExpandStateFieldName
        {
            get { return (string)GetValue(ExpandStateFieldNameProperty); }
            set { SetValue(ExpandStateFieldNameProperty, value); }
        }

        public bool ShowCheckboxes
        {
            get { return (bool)GetValue(ShowCheckboxesProperty); }
            set { SetValue(ShowCheckboxesProperty, value); }
        }

        public bool ShowNodeImages
        {
            get { return (bool)GetValue(ShowNodeImagesProperty); }
            set { SetValue(ShowNodeImagesProperty, value); }
        }

        public bool AutoExpandAllNodes
        {
            get { return (bool)GetValue(AutoExpandAllNodesProperty); }
            set { SetValue(AutoExpandAllNodesProperty, value); }
        }

        public TreeListFilterMode FilterMode
        {
            get { return (TreeListFilterMode)GetValue(FilterModeProperty); }
            set { SetValue(FilterModeProperty, value); }
        }

        public bool ExpandNodesOnFiltering
        {
            get { return (bool)GetValue(ExpandNodesOnFilteringProperty); }
            set { SetValue(ExpandNodesOnFilteringProperty, value); }
        }

        /// <summary>The focused node, in step with the focused row and the control's current item.</summary>
        public TreeListNode FocusedNode
        {
            get { return (TreeListNode)GetValue(FocusedNodeProperty); }
            set { SetValue(FocusedNodeProperty, value); }
        }

        /// <summary>The data provider of this view, made by <see cref="CreateDataProvider"/>.</summary>
        protected internal DevExpress.Xpf.Data.DataProviderBase DataProviderBase
        {
            get { return _dataProvider ?? (_dataProvider = CreateDataProvider()); }
        }

        public event TreeListNodeAllowEventHandler NodeExpanding;

        public event TreeListNodeEventHandler NodeExpanded;

        public event TreeListNodeAllowEventHandler NodeCollapsing;

        public event TreeListNodeEventHandler NodeCollapsed;

        public event TreeListNodeEventHandler NodeCheckStateChanged;

        public event EventHandler<DevExpress.Xpf.Core.ValueChangedEventArgs<TreeListNode>> FocusedNodeChanged;

        public void ExpandAllNodes()
        {
            EnsureNodes();

            foreach (var node in AllNodes().ToList())
            {
                ExpandNode(node);
            }
        }

        public void CollapseAllNodes()
        {
            EnsureNodes();

            foreach (var node in AllNodes().ToList())
            {
                CollapseNode(node);
            }
        }

        /// <summary>Expands the node unless a NodeExpanding handler forbids it.</summary>
        public void ExpandNode(TreeListNode node)
        {
            if (node.IsExpanded)
            {
                return;
            }

            var e = new TreeListNodeAllowEventArgs(node);
            NodeExpanding?.Invoke(this, e);

            if (!e.Allow)
            {
                return;
            }

            node.IsExpanded = true;
            NodeExpanded?.Invoke(this, new TreeListNodeEventArgs(node));
        }

        /// <summary>Collapses the node unless a NodeCollapsing handler forbids it.</summary>
        public void CollapseNode(TreeListNode node)
        {
            if (!node.IsExpanded)
            {
                return;
            }

            var e = new TreeListNodeAllowEventArgs(node);
            NodeCollapsing?.Invoke(this, e);

            if (!e.Allow)
            {
                return;
            }

            node.IsExpanded = false;
            NodeCollapsed?.Invoke(this, new TreeListNodeEventArgs(node));
        }

        public TreeListNode GetNodeByRowHandle(int rowHandle)
        {
            EnsureNodes();
            var shown = ShownNodes().ToList();
            return rowHandle >= 0 && rowHandle < shown.Count ? shown[rowHandle] : null;
        }

        public void CheckAllNodes()
        {
            EnsureNodes();

            foreach (var node in AllNodes())
            {
                node.IsChecked = true;
            }
        }

        public void UncheckAllNodes()
        {
            EnsureNodes();

            foreach (var node in AllNodes())
            {
                node.IsChecked = false;
            }
        }

        protected virtual TreeListDataProvider CreateDataProvider()
        {
            return new TreeListDataProvider(this);
        }

        internal int GetRowHandleByNode(TreeListNode node)
        {
            EnsureNodes();
            var index = ShownNodes().ToList().IndexOf(node);
            return index < 0 ? DataControlBase.InvalidRowHandle : index;
        }

        internal void OnNodeCheckStateChanged(TreeListNode node)
        {
            var field = CheckBoxFieldName;

            if (!string.IsNullOrEmpty(field) && node.Content != null)
            {
                TypeDescriptor.GetProperties(node.Content)[field]?.SetValue(node.Content, node.IsChecked);
            }

            NodeCheckStateChanged?.Invoke(this, new TreeListNodeEventArgs(node));
        }

        protected internal override void OnDataChanged()
        {
            _nodesValid = false;
            base.OnDataChanged();
        }

        private IEnumerable<TreeListNode> AllNodes()
        {
            return Nodes.SelectMany(n => n.SelfAndDescendants());
        }

        private IEnumerable<TreeListNode> ShownNodes()
        {
            return Nodes.SelectMany(Shown);
        }

        private static IEnumerable<TreeListNode> Shown(TreeListNode node)
        {
            yield return node;

            if (!node.IsExpanded)
            {
                yield break;
            }

            foreach (var child in node.Nodes.SelectMany(Shown))
            {
                yield return child;
            }
        }

        /// <summary>Builds the nodes from the rows of the data control, once after each data change.</summary>
        private void EnsureNodes()
        {
            if (_nodesValid || DataControl == null)
            {
                return;
            }

            _nodesValid = true;
            var expanded = new HashSet<object>(AllNodes().Where(n => n.IsExpanded && n.Content != null).Select(n => n.Content));
            Nodes.Clear();
            var rows = DataControl.SourceItems;

            if (TreeDerivationMode == TreeDerivationMode.Selfreference && !string.IsNullOrEmpty(KeyFieldName) && !string.IsNullOrEmpty(ParentFieldName))
            {
                var nodesByKey = new Dictionary<object, TreeListNode>();
                var created = rows.Select(row => NewNode(row, expanded)).ToList();

                foreach (var node in created)
                {
                    var key = DataControlBase.GetFieldValue(node.Content, KeyFieldName);

                    if (key != null && !nodesByKey.ContainsKey(key))
                    {
                        nodesByKey.Add(key, node);
                    }
                }

                foreach (var node in created)
                {
                    var parentKey = DataControlBase.GetFieldValue(node.Content, ParentFieldName);
                    TreeListNode parent;

                    if (parentKey != null && nodesByKey.TryGetValue(parentKey, out parent) && parent != node)
                    {
                        parent.Nodes.Add(node);
                    }
                    else
                    {
                        Nodes.Add(node);
                    }
                }
            }
            else
            {
                foreach (var row in rows)
                {
                    Nodes.Add(BuildHierarchy(row, expanded));
                }
            }

            ((TreeListDataProvider)DataProviderBase).DataController.SortNodes();

            if (AutoExpandAllNodes)
            {
                foreach (var node in AllNodes())
                {
                    node.IsExpanded = true;
                }
            }
        }

        private TreeListNode BuildHierarchy(object row, HashSet<object> expanded)
        {
            var node = NewNode(row, expanded);
            var children = string.IsNullOrEmpty(ChildNodesPath) ? null : DataControlBase.GetFieldValue(row, ChildNodesPath) as IEnumerable;

            if (children != null && !(children is string))
            {
                foreach (var child in children)
                {
                    node.Nodes.Add(BuildHierarchy(child, expanded));
                }
            }

            return node;
        }

        private TreeListNode NewNode(object row, HashSet<object> expanded)
        {
            var node = new TreeListNode(row) { View = this, IsExpanded = expanded.Contains(row) };

            if (!string.IsNullOrEmpty(ExpandStateFieldName) && DataControlBase.GetFieldValue(row, ExpandStateFieldName) is bool)
            {
                node.IsExpanded = (bool)DataControlBase.GetFieldValue(row, ExpandStateFieldName);
            }

            if (!string.IsNullOrEmpty(CheckBoxFieldName))
            {
                var value = DataControlBase.GetFieldValue(row, CheckBoxFieldName);
                node.IsChecked = value as bool?;
            }

            if (!string.IsNullOrEmpty(ImageFieldName))
            {
                node.Image = DataControlBase.GetFieldValue(row, ImageFieldName) as System.Windows.Media.ImageSource;
            }

            return node;
        }

        private static void OnTreePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreeListView)d)._nodesValid = false;
        }

        private static void OnFocusedNodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (TreeListView)d;

            if (!view._syncingNode && view.DataControl != null)
            {
                view._syncingNode = true;
                view.DataControl.CurrentItem = ((TreeListNode)e.NewValue)?.Content;
                view._syncingNode = false;
            }

            view.FocusedNodeChanged?.Invoke(view, new DevExpress.Xpf.Core.ValueChangedEventArgs<TreeListNode>((TreeListNode)e.OldValue, (TreeListNode)e.NewValue));
        }
    }
}
