/*
 * Declares the contract for managing reports: listing and filtering ReportView items by group,
 * menu, toolbar or owning entity, maintaining report groups, adding, updating and removing
 * reports, and converting between stored Report records and ExpressReport definitions. It also
 * covers security checks, export file naming, saving generated XtraReport output and generic XML
 * conversion helpers. Two events let consumers react to a visibility change or to a change of a
 * single ReportView.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Security;
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Dalritor.ExpressReport {
    public interface IReportManager {
        void Refresh();

        event Action ReportVisibilityChanged;
        event Action<ReportView> ReportViewChanged;

        void Clear();

        List<ReportView> GetReports();
        List<ReportView> GetReports(Predicate<ReportView> filter);
        List<ReportView> GetReports(Guid groupUid);
        /// <summary>
        /// Paged overload: the out parameter reports a total count next to the returned page.
        /// </summary>
        List<ReportView> GetReports(Guid groupUid, RecordsPaging paging, out int totalCount);
        ReportView GetReport(Guid uid);
        ReportView RefreshReport(Guid reportUid);

        Dictionary<string, List<ReportView>> GetMenuReports();

        List<ReportView> GetMenuOrToolbarReports();

        List<ReportGroup> GetGroups(bool onlyWithReports = false);
        ReportGroup GetGroup(string groupName);
        ReportGroup AddGroup(string groupName);

        /// <summary>
        /// The add, update and add-or-update members each take a tag set alongside the
        /// ExpressReport definition and return a ReportView.
        /// </summary>
        ReportView AddReport(ExpressReport expressReport, IEnumerable<string> tags);

        ReportView UpdateReport(ReportView report, ExpressReport expressReport, IEnumerable<string> tags);

        ReportView AddOrUpdateReport(ExpressReport expressReport, IEnumerable<string> tags);

        bool RemoveReports(ReportView[] reports, IEnumerable<string> tags);

        /// <summary>
        /// One GetExpressReport overload resolves the definition from a ReportView, the other from
        /// an IUniqueIdentifier.
        /// </summary>
        ExpressReport GetExpressReport(ReportView report);
        void SetExpressReport(Report report, ExpressReport expressReport);
        
        Dictionary<string, List<ReportView>> GetObjectReports(IEntity entity, IModel model);
        bool IsSecurityAllowed(Guid soid, SecurityRightTypes types);

        string GetFileExt(ExportOptionsBase exportOptions);
        string GetValidName(string name);

        string GetReportFileName(ExpressReport report);
        void DefaultReportSaver(XtraReport xtraReport, Stream stream);
        /// <summary>
        /// The nullable Guid return means callers must handle a null result.
        /// </summary>
        Guid? SaveGeneratedReport(Guid templateUid, XtraReport xtraReport, string documentName, string userName);
        IEntity SaveReportAsToDB(ExpressReport expressReport, XtraReport xtraReport, string documentName, ExportOptionsBase exportOptions, IEntity entity);
        bool FillParametersDefaultValues(IEntity entity, ExpressReport report);

        ExpressReport GetExpressReport(IUniqueIdentifier uid);
        List<ExpressReport> GetExpressReports();
        void SetupNonserializedData(ExpressReport expressReport);

        /// <summary>
        /// These are a generic pair for converting any data type to XML text and back.
        /// </summary>
        string ConvertDataToXml<TType>(TType data);
        TType ConvertXmlToData<TType>(string xmlData);

        string GetQuery(ExpressReport report, ExpressReportDataSource dataSource);
    }
}
