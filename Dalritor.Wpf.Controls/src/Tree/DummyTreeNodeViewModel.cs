/*
 * Placeholder tree node built through the base constructor that takes no owner or model. Every
 * override is empty or returns null, so its default command and refresh do nothing, and it has no
 * parent chain or object.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.Tree
{
    public class DummyTreeNodeViewModel : TreeNodeViewModel
    {
        readonly IEntityIconTable _entityIconTable;

        public DummyTreeNodeViewModel(TreeNodeViewModel parent, IEntityManager entityManager,
            IExpressionParsing expressionParsing, ICatalogTreeLoader catalogTreeLoader,
            IAppCommandProvider commandProvider, IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable) : 
            base(parent, entityManager, expressionParsing, catalogTreeLoader, commandProvider,
                propertyHierarchyConverter, entityIconTable)
        {
            _entityIconTable = entityIconTable;
        }

        public override void DoExecuteDefaultCommand()
        {
        }

        /// <summary>
        /// Returns null rather than an empty array, unlike the catalog node, so callers walking
        /// parents must check for null.
        /// </summary>
        public override object[] GetParents() => null;

        public override object GetObject() => null;

        public override void Refresh()
        {
        }
    }
}
