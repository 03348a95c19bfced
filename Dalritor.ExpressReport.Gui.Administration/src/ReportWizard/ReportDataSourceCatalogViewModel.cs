/*
 * Tree node for a catalog under a data source or another node. It wraps the catalog and its parent
 * node. It keeps the expression parser and converter only to render the catalog's link condition
 * whenever Link is read. The name, type caption and type data come from the catalog, the entity
 * type is looked up in the model by the catalog's type name, and the tree identity comes from the
 * parent's identity and the catalog's name.
 */
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.ExpressReport.Gui.Administration.Properties;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// Node of a catalog of a data source (or of another node).
    /// </summary>
    public class ReportDataSourceCatalogViewModel : ReportDataSourceBaseViewModel
    {
        private readonly ReportDataSourceBaseViewModel _parent;
        /// <summary>
        /// Given by UpdateAllChildren and used here only to turn the catalog's condition into text
        /// for Link.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;

        public ReportDataSourceCatalogViewModel(ExpressReportCatalog catalog, ReportDataSourceBaseViewModel parent,
            IExpressionParsing expressionParsing, IExpressionConverter expressionConverter)
        {
            Catalog = catalog;
            _parent = parent;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
        }

        [Browsable(false)]
        public ExpressReportCatalog Catalog { get; }

        [Browsable(false)]
        public override object Object => Catalog;

        /// <summary>
        /// Looked up by type name in the model of the data source's types rather than stored in the
        /// catalog.
        /// </summary>
        [Browsable(false)]
        public override EntityType ObjectType => Catalog.DataSourceEntityTypes.Model.GetEntityType(Catalog.TypeName);

        [LocalizedDisplayName(typeof(Resources), "Report_Name")]
        public override string Name => Catalog.Name;

        [Browsable(false)]
        public override string TreeName => Resources.Report_Catalog + ": " + Name;

        /// <summary>
        /// The parent's TreeId, "_Catalog_" and the catalog's Name, for example
        /// "Source1_Catalog_Orders"; unlike an array node it uses the name, not a key.
        /// </summary>
        [Browsable(false)]
        public override string TreeId => _parent.TreeId + "_Catalog_" + Name;

        [Browsable(false)]
        public override string ParentTreeId => _parent.TreeId;

        /// <summary>
        /// Recomputed on every read from the catalog, using the parser and converter given at
        /// construction.
        /// </summary>
        [LocalizedDisplayName(typeof(Resources), "Report_LinkConstraint")]
        public override string Link => Catalog.GetLink(_expressionParsing, _expressionConverter);

        /// <summary>
        /// A catalog with neither a back-reference property nor a filter takes every row of its type.
        /// </summary>
        [Browsable(false)]
        public override bool IsLinkEmpty => string.IsNullOrEmpty(Catalog.PropertyName) && string.IsNullOrEmpty(Catalog.TypeData.Filter);

        [Browsable(false)]
        public override ReportDataSourceBaseViewModel Parent => _parent;

        [LocalizedDisplayName(typeof(Resources), "Report_Type")]
        public override string Type => Catalog.DisplayTypeName;

        /// <summary>
        /// The same type data that IsLinkEmpty reads Filter from; UpdateAllChildren builds this
        /// node's children from it.
        /// </summary>
        [Browsable(false)]
        public override ExpressReportTypeData TypeData => Catalog.TypeData;
    }
}
