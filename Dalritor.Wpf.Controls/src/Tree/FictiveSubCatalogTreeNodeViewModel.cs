/*
 * Stands for a grouping level of a catalog tree that is not an entity: its object is the catalog's
 * entity repository for the branch profile and node id, and a double click opens the list.
 */
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// A tree node of a fictive sub-catalog: the entities of a catalog that share a property value.
    /// </summary>
    public class FictiveSubCatalogTreeNodeViewModel : TreeNodeViewModel
    {
        public FictiveSubCatalogTreeNodeViewModel(ITreeControlViewModel owner, ICatalogTreeNode model, TreeNodeViewModel parent,
            IEntityManager entityManager, IExpressionParsing expressionParsing, ICatalogTreeLoader catalogTreeLoader,
            IAppCommandProvider commandProvider, IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable)
            : base(owner, model, parent, entityManager, expressionParsing, catalogTreeLoader, commandProvider,
                propertyHierarchyConverter, entityIconTable)
        {
        }

        public override void DoExecuteDefaultCommand()
        {
            // Only an enabled OpenList command runs; with none, the double click does nothing.
            var command = CommandProvider.GetCommands().FirstOrDefault(c => c.IsEnabled && c.Name == CommandName.OpenList.ToString());
            command?.Execute();
        }

        /// <summary>
        /// The level stands in the chain as its title and icon.
        /// </summary>
        public sealed override object[] GetParents() =>
            (Parent == null ? new object[0] : Parent.GetParents())
            .Prepend(new FictiveCatalogTreeNodeContext(Name, EntityIconTable.GetIconById(Model.IconId)?.Bitmap))
            .ToArray();

        /// <summary>
        /// Unlike an entity node, the object is the repository of the level's entities, looked up
        /// by the branch's profile and this node's id.
        /// </summary>
        public override object GetObject() => CatalogTreeLoader.GetCatalogEntitiesRepository(Branch.Profile, Id);

        /// <summary>
        /// Reloads the sub-nodes from the owner; nothing is cached here, as GetObject asks the
        /// loader on each call.
        /// </summary>
        public override void Refresh()
        {
            RefreshChildren();
        }
    }
}
