using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.ExpressReport.Gui.Wpf;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// A node of the report's data tree: a data source, or an array property or a catalog under it.
    /// Children holds the array properties and catalogs of the node's type data.
    /// </summary>
    public abstract class ReportDataSourceBaseViewModel : ViewModelBase, IReportTreeNode
    {
        [Browsable(false)]
        public ObservableList<ReportDataSourceBaseViewModel> Children { get; } = new ObservableList<ReportDataSourceBaseViewModel>();

        [Browsable(false)]
        public abstract object Object { get; }

        [Browsable(false)]
        public abstract EntityType ObjectType { get; }

        public abstract string Name { get; }

        [Browsable(false)]
        public abstract string TreeName { get; }

        [Browsable(false)]
        public abstract string TreeId { get; }

        [Browsable(false)]
        public abstract string ParentTreeId { get; }

        public abstract string Link { get; }

        [Browsable(false)]
        public abstract bool IsLinkEmpty { get; }

        [Browsable(false)]
        public abstract ReportDataSourceBaseViewModel Parent { get; }

        public abstract string Type { get; }

        [Browsable(false)]
        public abstract ExpressReportTypeData TypeData { get; }

        /// <summary>
        /// Rebuilds the child nodes from the type data, the same tables the data set gets: the array
        /// properties that have type data, then the catalogs; each child builds its own children.
        /// </summary>
        public void UpdateAllChildren(IExpressionParsing expressionParsing, IExpressionConverter expressionConverter)
        {
            Children.ReplaceContents(TypeData.Properties.OfType<ExpressReportCommonProperty>()
                .Where(property => property.TypeData != null && new CombinedEntityPropertyInfo(property.DataSourceEntityTypes.This, property.Key).GetFinalPropertyInfo().IsArrayTypeProperty())
                .Select(property => (ReportDataSourceBaseViewModel)new ReportDataSourceArrayViewModel(property, this))
                .Concat(TypeData.Catalogs.Select(catalog => new ReportDataSourceCatalogViewModel(catalog, this, expressionParsing, expressionConverter))));
            foreach (var child in Children)
            {
                child.UpdateAllChildren(expressionParsing, expressionConverter);
            }
        }

        /// <summary>
        /// All nodes below this one, each followed by its own descendants.
        /// </summary>
        public IEnumerable<ReportDataSourceBaseViewModel> GetAllChildren()
        {
            return Children.SelectMany(child => new[] { child }.Concat(child.GetAllChildren()));
        }

        public override string ToString() => TreeName;
    }
}
