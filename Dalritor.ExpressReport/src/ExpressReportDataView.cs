using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// A child table that a data source's rows lead to: an array property or a catalog, with the
    /// kind of its link and, for a catalog, the text of its condition.
    /// </summary>
    public class ExpressReportDataView
    {
        public ExpressReportDataView(string name, string link, string condition)
        {
            Name = name;
            Link = link;
            Condition = condition;
        }

        public string Name { get; }

        public string Link { get; }

        public string Condition { get; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The array properties with chosen columns first, then the catalogs, each in its order.
        /// </summary>
        public static List<ExpressReportDataView> GetDataViews(ExpressReportTypeData typeData, ExpressReport report, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter)
        {
            var views = typeData.Properties.OfType<ExpressReportCommonProperty>()
                .Where(property => property.TypeData != null && new CombinedEntityPropertyInfo(property.DataSourceEntityTypes.This, property.Key).GetFinalPropertyInfo().IsArrayTypeProperty())
                .Select(property => new ExpressReportDataView(property.Name, Resources.ViewLink_Array, string.Empty))
                .ToList();
            views.AddRange(typeData.Catalogs.Select(catalog => new ExpressReportDataView(catalog.Name,
                string.IsNullOrEmpty(catalog.PropertyName) ? Resources.ViewLink_CatalogByFilter : Resources.ViewLink_Catalog,
                catalog.GetLink(expressionParsing, expressionConverter))));
            return views;
        }
    }
}
