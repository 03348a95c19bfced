/*
 * Stands for one entity in the catalog tree: its identity comes from the loaded entity or the node
 * id, the entity itself is fetched through the entity manager, and a double click runs the first
 * enabled Edit or View command of the command provider.
 */
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// A tree node that shows one entity.
    /// </summary>
    public class EntityTreeNodeViewModel : TreeNodeViewModel
    {
        public EntityTreeNodeViewModel(ITreeControlViewModel owner, ICatalogTreeNode model, TreeNodeViewModel parent,
            IEntityManager entityManager, IExpressionParsing expressionParsing, ICatalogTreeLoader catalogTreeLoader,
            IAppCommandProvider commandProvider, IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable)
            : base(owner, model, parent, entityManager, expressionParsing, catalogTreeLoader, commandProvider,
                propertyHierarchyConverter, entityIconTable)
        {
        }

        /// <summary>
        /// Falls back to the id's EntityId when the model has no entity loaded.
        /// </summary>
        public IUniqueIdentifier EntityUid => Model.Entity?.UID ?? Id.EntityId;

        /// <summary>
        /// The node's entity from the entity manager, read again from the database when asked.
        /// </summary>
        public IEntity GetEntity(bool refreshFromDb)
        {
            return EntityManager.GetEntity(EntityUid, Model.Entity?.EntityType, true, refreshFromDb);
        }

        /// <summary>
        /// Runs the first enabled Edit command, else the first enabled View command.
        /// </summary>
        public override void DoExecuteDefaultCommand()
        {
            // Filtering for enabled commands first means a disabled Edit does not hide an enabled
            // View; when neither is enabled, nothing runs.
            var commands = CommandProvider.GetCommands().Where(c => c.IsEnabled).ToList();
            var command = commands.FirstOrDefault(c => c.Name == CommandName.Edit.ToString())
                          ?? commands.FirstOrDefault(c => c.Name == CommandName.View.ToString());
            command?.Execute();
        }

        /// <summary>
        /// Prepends this node's entity to the parent's chain, so a node two levels deep yields its
        /// own entity, then its parent's object, then the root's object.
        /// </summary>
        public sealed override object[] GetParents() => (Parent == null ? new object[0] : Parent.GetParents()).Prepend(GetObject()).ToArray();

        public override object GetObject() => GetEntity(false);

        /// <summary>
        /// Reloads the children; the node's own entity is not read again here.
        /// </summary>
        public override void Refresh()
        {
            RefreshChildren();
        }
    }
}
