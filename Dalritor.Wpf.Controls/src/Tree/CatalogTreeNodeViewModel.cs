/*
 * Tree node for a catalog: the constructor accepts only catalog-type models and keeps the model's
 * user profile, which GetObject pairs with the node Id to fetch the catalog's entity repository
 * from the loader. The default command opens the list, and how a refresh works depends on whether
 * the node is a root.
 */
using System;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.Tree
{
    public class CatalogTreeNodeViewModel : TreeNodeViewModel
    {
        readonly ICatalogTreeLoader _catalogTreeLoader;
        readonly IUserProfile _userProfile;

        public CatalogTreeNodeViewModel
        (
            ITreeControlViewModel owner,
            ICatalogTreeNode model,
            TreeNodeViewModel parent,
            IEntityManager entityManager,
            IExpressionParsing expressionParsing,
            ICatalogTreeLoader catalogTreeLoader,
            IAppCommandProvider commandProvider,
            IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable
        ) :base(owner, model, parent, entityManager,expressionParsing, catalogTreeLoader, commandProvider,
                propertyHierarchyConverter, entityIconTable)
        {
            _catalogTreeLoader = catalogTreeLoader;
            // The base constructor has already run by the time a non-catalog node type is rejected
            // with ArgumentException.
            if (model.NodeType != CatalogTreeNodeType.Catalog)
                throw new ArgumentException("Модель узла имеет не подходящий тип: " + model.NodeType, nameof(model));

            _userProfile = model.UserProfile;
        }

        public override void DoExecuteDefaultCommand()
        {
            // If no enabled OpenList command exists, FirstOrDefault gives null and nothing runs.
            var command = CommandProvider.GetCommands().FirstOrDefault(c => c.IsEnabled && c.Name == CommandName.OpenList.ToString());
            command?.Execute();
        }

        /// <summary>
        /// The node's own Branch comes first, then each ancestor's: a node under a root of this
        /// type gives [node.Branch, root.Branch], and the root starts from an empty array.
        /// </summary>
        public sealed override object[] GetParents() => (Parent == null ? new object[0] : Parent.GetParents()).Prepend(Branch).ToArray();

        public override object GetObject() => _catalogTreeLoader.GetCatalogEntitiesRepository(_userProfile, Id);

        public override void Refresh()
        {
            // A root asks the owner to rebuild every node, while other nodes reload only their own
            // children.
            if (Parent != null)
                RefreshChildren();
            else
                Owner.RefreshNodes();
        }
    }
}
