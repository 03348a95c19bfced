using System;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// A node of the catalog tree. Children are loaded on demand: until then a node that may have
    /// children holds one placeholder, so the tree shows it as expandable.
    /// </summary>
    public abstract class TreeNodeViewModel : ViewModelBase
    {
        private bool _isExpanded;
        private bool _childrenPopulated;

        /// <summary>
        /// A node without a model (the loading placeholder).
        /// </summary>
        protected TreeNodeViewModel(TreeNodeViewModel parent, IEntityManager entityManager,
            IExpressionParsing expressionParsing, ICatalogTreeLoader catalogTreeLoader,
            IAppCommandProvider commandProvider, IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable)
        {
            Parent = parent;
            Owner = parent?.Owner;
            EntityManager = entityManager;
            ExpressionParsing = expressionParsing;
            CatalogTreeLoader = catalogTreeLoader;
            CommandProvider = commandProvider;
            PropertyHierarchyConverter = propertyHierarchyConverter;
            EntityIconTable = entityIconTable;
            Children = new ObservableList<TreeNodeViewModel>();
            // Clicking the node in the path bar selects it in the tree.
            PathViewerCommand = new RelayCommand(() => Owner.CurrentNode = this, () => Owner != null);
        }

        protected TreeNodeViewModel(ITreeControlViewModel owner, ICatalogTreeNode model, TreeNodeViewModel parent,
            IEntityManager entityManager, IExpressionParsing expressionParsing, ICatalogTreeLoader catalogTreeLoader,
            IAppCommandProvider commandProvider, IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable)
            : this(parent, entityManager, expressionParsing, catalogTreeLoader, commandProvider,
                propertyHierarchyConverter, entityIconTable)
        {
            Owner = owner;
            Model = model;
            if (model.HasChildren != false)
            {
                Children.Add(new DummyTreeNodeViewModel(this, entityManager, expressionParsing, catalogTreeLoader,
                    commandProvider, propertyHierarchyConverter, entityIconTable));
            }
        }

        /// <summary>
        /// Creates the node of the kind that the model describes.
        /// </summary>
        public static TreeNodeViewModel CreateTreeNodeViewModel(ITreeControlViewModel owner, ICatalogTreeNode model,
            TreeNodeViewModel parent, IEntityManager entityManager, IExpressionParsing expressionParsing,
            ICatalogTreeLoader catalogTreeLoader, IAppCommandProvider commandProvider,
            IPropertyHierarchyConverter propertyHierarchyConverter, IEntityIconTable entityIconTable)
        {
            switch (model.NodeType)
            {
                case CatalogTreeNodeType.Entity:
                    return new EntityTreeNodeViewModel(owner, model, parent, entityManager, expressionParsing,
                        catalogTreeLoader, commandProvider, propertyHierarchyConverter, entityIconTable);
                case CatalogTreeNodeType.Catalog:
                    return new CatalogTreeNodeViewModel(owner, model, parent, entityManager, expressionParsing,
                        catalogTreeLoader, commandProvider, propertyHierarchyConverter, entityIconTable);
                case CatalogTreeNodeType.FictiveSubCatalog:
                    return new FictiveSubCatalogTreeNodeViewModel(owner, model, parent, entityManager, expressionParsing,
                        catalogTreeLoader, commandProvider, propertyHierarchyConverter, entityIconTable);
                default:
                    throw new ArgumentOutOfRangeException(nameof(model), model.NodeType, null);
            }
        }

        public ITreeControlViewModel Owner { get; }

        public TreeNodeViewModel Parent { get; }

        /// <summary>
        /// The loaded node; null for the placeholder.
        /// </summary>
        public ICatalogTreeNode Model { get; }

        public CatalogTreeNodeIdentifier Id => Model?.Id;

        public string Name => Model?.Name;

        public IUserProfileBranch Branch => Model?.UserProfileBranch;

        public EntityType CatalogEntityType => Model?.CatalogEntityType;

        public Expression CatalogFilter => Model?.CatalogFilter;

        public ObservableList<TreeNodeViewModel> Children { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetPropertyValue(ref _isExpanded, value, nameof(IsExpanded));
        }

        /// <summary>
        /// Selects this node; bound to its button in the path bar.
        /// </summary>
        public ICommand PathViewerCommand { get; }

        protected IAppCommandProvider CommandProvider { get; }

        protected IEntityManager EntityManager { get; }

        protected IExpressionParsing ExpressionParsing { get; }

        protected ICatalogTreeLoader CatalogTreeLoader { get; }

        protected IPropertyHierarchyConverter PropertyHierarchyConverter { get; }

        protected IEntityIconTable EntityIconTable { get; }

        /// <summary>
        /// What a double click on the node does.
        /// </summary>
        public abstract void DoExecuteDefaultCommand();

        /// <summary>
        /// The objects from this node up to the root, this node's first.
        /// </summary>
        public abstract object[] GetParents();

        /// <summary>
        /// The entity or entity list the node stands for.
        /// </summary>
        public abstract object GetObject();

        public abstract void Refresh();

        /// <summary>
        /// Loads the children on first use; later calls keep them.
        /// </summary>
        public void PopulateChildren()
        {
            if (_childrenPopulated)
            {
                return;
            }
            RefreshChildren();
        }

        /// <summary>
        /// Reloads the children from the owner.
        /// </summary>
        public void RefreshChildren()
        {
            if (Owner == null)
            {
                return;
            }
            _childrenPopulated = true;
            var subNodes = Owner.GetSubNodes(this).ToList();
            Children.ReplaceContents(subNodes.Select(model => CreateTreeNodeViewModel(Owner, model, this, EntityManager,
                ExpressionParsing, CatalogTreeLoader, CommandProvider, PropertyHierarchyConverter, EntityIconTable)).ToList());
        }

        public TreeNodeViewModel GetRootParentNode()
        {
            var node = this;
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
