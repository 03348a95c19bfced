using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// A row of the catalogs page: the catalog with its name and the text of its link.
    /// </summary>
    public class ReportCatalogViewModel : ViewModelBase
    {
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;

        public ReportCatalogViewModel(ExpressReportCatalog catalog, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter)
        {
            Catalog = catalog;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
        }

        public ExpressReportCatalog Catalog { get; }

        public string Name => Catalog.Name;

        public string Link => Catalog.GetLink(_expressionParsing, _expressionConverter);
    }
}
