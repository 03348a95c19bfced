/*
 * Declares the runtime operations for express reports: building an ExtendedReport from a template
 * and parameter values, building an empty data set, producing a data source query, managing keys,
 * and making the fake parameter entity types and entities, default icon and new template.
 * ReportGenerator uses CreateReport, and ReportView uses CreateFakeEntityType.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Интерфэйс создания компонента в среде Runtime
    /// </summary>
    public interface IExpressReportCreator
    {
        ExtendedReport CreateReport(ExpressReport report, Dictionary<ExpressReportParameter, object> parameters, bool deferredDataLoad = false);
        /// <summary>
        /// Same as the overload above, but it also hands back the data set built for the report,
        /// and deferredDataLoad has no default here.
        /// </summary>
        ExtendedReport CreateReport(ExpressReport report, Dictionary<ExpressReportParameter, object> parameters, bool deferredDataLoad, out ExtendedDataSet dataSet);
        ExtendedDataSet CreateEmptyDataSet(ExpressReport report);
        string GetQuery(ExpressReportDataSource dataSource, Dictionary<ExpressReportParameter, object> parameters);
        string GetNewKey();
        string FixKey(string key);
        FakeReportEntityType CreateFakeEntityType(IEnumerable<ExpressReportParameter> parameters, IUniqueIdentifier reportId = null);
        FakeReportEntity CreateFakeEntity(FakeReportEntityType parametersReportEntityType, string name, string group);
        ExpressReport CreateExpressReport(string group = null);
        IEntityIcon GetDefaultIcon();
    }
}
