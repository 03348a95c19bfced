using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Security;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Report templates as the program uses them. The views of the current versions are read once
    /// (Refresh, or the first call that needs them) and kept; every change goes to the database as
    /// a new version of the template and into the kept views. A template's definition is kept in its
    /// row: the lists as XML, the layout as its text.
    /// </summary>
    public class ReportManager : IReportManager
    {
        /// <summary>
        /// Extension of a generated document: the printing system's own document format, which the
        /// preview loads again.
        /// </summary>
        private const string DOCUMENT_EXTENSION = "prnx";

        private readonly object _forLock = new object();
        private readonly IReportsContextFactory _reportsContextFactory;
        private readonly IExpressReportCreator _expressReportCreator;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IEntityIconTable _entityIconTable;
        private readonly ISecurityService _securityService;
        private readonly IReportFileService _reportFileService;
        private List<ReportView> _reports;

        public ReportManager(IReportsContextFactory reportsContextFactory, IExpressReportCreator expressReportCreator, IExpressionConverter expressionConverter,
            IExpressionEvaluator expressionEvaluator, IEntityIconTable entityIconTable, ISecurityService securityService, IReportFileService reportFileService)
        {
            _reportsContextFactory = reportsContextFactory;
            _expressReportCreator = expressReportCreator;
            _expressionConverter = expressionConverter;
            _expressionEvaluator = expressionEvaluator;
            _entityIconTable = entityIconTable;
            _securityService = securityService;
            _reportFileService = reportFileService;
        }

        /// <summary>
        /// Caption of the group of templates that have none.
        /// </summary>
        public static string UnknownGroupName => Dalritor.Common.Resource.Properties.Resources.UnknownGroup;

        public event Action ReportVisibilityChanged;

        public event Action<ReportView> ReportViewChanged;

        public void Refresh()
        {
            using (var context = _reportsContextFactory.CreateContext())
            {
                var groups = context.GetReportGroups().ToDictionary(group => group.UID, group => group.GroupName);
                var reports = context.GetReports().ToList()
                    .Select(report => CreateReportView(report, groups.TryGetValue(report.GroupID, out var groupName) ? groupName : null))
                    .ToList();
                lock (_forLock)
                {
                    _reports = reports;
                }
            }
            ReportVisibilityChanged?.Invoke();
        }

        public void Clear()
        {
            lock (_forLock)
            {
                _reports = null;
            }
        }

        public List<ReportView> GetReports()
        {
            return GetReports(report => true);
        }

        public List<ReportView> GetReports(Predicate<ReportView> filter)
        {
            return GetLoadedReports().Where(report => filter(report)).ToList();
        }

        public List<ReportView> GetReports(Guid groupUid)
        {
            return GetReports(report => report.GroupUid == groupUid);
        }

        public List<ReportView> GetReports(Guid groupUid, RecordsPaging paging, out int totalCount)
        {
            IEnumerable<ReportView> reports = GetReports(groupUid);
            totalCount = reports.Count();
            if (paging?.Offset != null)
                reports = reports.Skip(paging.Offset.Value);
            if (paging?.Count != null)
                reports = reports.Take(paging.Count.Value);
            return reports.ToList();
        }

        public ReportView GetReport(Guid uid)
        {
            return GetLoadedReports().FirstOrDefault(report => report.UID == uid);
        }

        /// <summary>
        /// Reads the template's current version again; a template deleted meanwhile leaves the kept
        /// views and gives null.
        /// </summary>
        public ReportView RefreshReport(Guid reportUid)
        {
            ReportView view = null;
            using (var context = _reportsContextFactory.CreateContext())
            {
                var report = context.FindReport(reportUid);
                if (report != null)
                    view = CreateReportView(report, context.GetGroup(report.GroupID)?.GroupName);
            }
            ReplaceView(reportUid, view);
            if (view != null)
                ReportViewChanged?.Invoke(view);
            else
                ReportVisibilityChanged?.Invoke();
            return view;
        }

        /// <summary>
        /// The templates of the main menu that the user may open, by group caption.
        /// </summary>
        public Dictionary<string, List<ReportView>> GetMenuReports()
        {
            return ByGroup(GetReports(report => report.CallFromMenu && IsSecurityAllowed(report.UID, SecurityRightTypes.Select)));
        }

        public List<ReportView> GetMenuOrToolbarReports()
        {
            return GetReports(report => (report.CallFromMenu || report.CallFromObject) && IsSecurityAllowed(report.UID, SecurityRightTypes.Select));
        }

        public List<ReportGroup> GetGroups(bool onlyWithReports = false)
        {
            List<ReportGroup> groups;
            using (var context = _reportsContextFactory.CreateContext())
            {
                groups = context.GetReportGroups().ToList();
            }
            if (!onlyWithReports)
                return groups;
            var usedGroups = new HashSet<Guid>(GetLoadedReports().Select(report => report.GroupUid));
            return groups.Where(group => usedGroups.Contains(group.UID)).ToList();
        }

        public ReportGroup GetGroup(string groupName)
        {
            using (var context = _reportsContextFactory.CreateContext())
            {
                return context.GetReportGroups().FirstOrDefault(group => group.GroupName == groupName);
            }
        }

        public ReportGroup AddGroup(string groupName)
        {
            using (var context = _reportsContextFactory.CreateContext())
            {
                var group = new ReportGroup { UID = Guid.NewGuid(), GroupName = groupName };
                context.AddGroup(group);
                context.SaveChanges();
                return group;
            }
        }

        public ReportView AddReport(ExpressReport expressReport, IEnumerable<string> tags)
        {
            var view = StoreReport(expressReport, tags, true);
            ReplaceView(view.UID, view);
            ReportVisibilityChanged?.Invoke();
            return view;
        }

        public ReportView UpdateReport(ReportView report, ExpressReport expressReport, IEnumerable<string> tags)
        {
            expressReport.UID = report.UID;
            var view = StoreReport(expressReport, tags, false);
            ReplaceView(view.UID, view);
            ReportViewChanged?.Invoke(view);
            return view;
        }

        public ReportView AddOrUpdateReport(ExpressReport expressReport, IEnumerable<string> tags)
        {
            var report = expressReport.UID == Guid.Empty ? null : GetReport(expressReport.UID);
            return report != null ? UpdateReport(report, expressReport, tags) : AddReport(expressReport, tags);
        }

        /// <summary>
        /// Each template gets a new version marked deleted, all in one save.
        /// </summary>
        public bool RemoveReports(ReportView[] reports, IEnumerable<string> tags)
        {
            var tagList = tags.ToList();
            using (var context = _reportsContextFactory.CreateContext())
            {
                var now = DateTime.Now;
                foreach (var view in reports)
                {
                    var report = context.FindReport(view.UID);
                    if (report != null)
                        context.DeleteReport(report, _securityService.GetCurrentUserName(), now, tagList);
                }
                context.SaveChanges();
            }
            foreach (var view in reports)
                ReplaceView(view.UID, null);
            ReportVisibilityChanged?.Invoke();
            return true;
        }

        public ExpressReport GetExpressReport(ReportView report)
        {
            return GetExpressReport(report.UID);
        }

        /// <summary>
        /// Writes the definition into the template's row; the row's identity, version and group are
        /// the caller's.
        /// </summary>
        public void SetExpressReport(Report report, ExpressReport expressReport)
        {
            report.Name = expressReport.Name;
            report.Parameters = ConvertDataToXml(expressReport.Parameters);
            report.DataSources = ConvertDataToXml(expressReport.DataSources);
            report.DataRelations = ConvertDataToXml(expressReport.DataRelations);
            report.ReportLayout = expressReport.ReportLayout;
            report.CustomParametersFormWpf = expressReport.CustomParametersFormWpf;
            report.UseCustomParametersForm = expressReport.UseCustomParametersForm;
            report.CallFromObject = expressReport.CallFromObject;
            report.CallFromMenu = expressReport.CallFromMenu;
            report.PreviewOnGeneration = expressReport.PreviewOnGeneration;
            report.DocumentName = expressReport.DocumentName;
            report.IconId = expressReport.Icon?.Id ?? 0;
        }

        /// <summary>
        /// The templates the user may open that take the entity (its type or a base type) as a
        /// parameter called from an object, by group caption.
        /// </summary>
        public Dictionary<string, List<ReportView>> GetObjectReports(IEntity entity, IModel model)
        {
            return ByGroup(GetReports(report => report.CallFromObject && IsSecurityAllowed(report.UID, SecurityRightTypes.Select)
                                                && report.Parameters.Any(parameter => parameter.CallFromObject && IsOfType(entity.EntityType, parameter.TypeName, model))));
        }

        public bool IsSecurityAllowed(Guid soid, SecurityRightTypes types)
        {
            return _securityService.IsSecurityAllowed(CustomSecurityObject.GetSecurityObjectBySoid(soid.ToString()), types, false);
        }

        public string GetFileExt(ExportOptionsBase exportOptions)
        {
            if (exportOptions is HtmlExportOptions)
                return "html";
            if (exportOptions is DocxExportOptions)
                return "docx";
            return DOCUMENT_EXTENSION;
        }

        /// <summary>
        /// Drops the characters that a file name may not hold: "A/B:1" gives "AB1".
        /// </summary>
        public string GetValidName(string name)
        {
            var invalidChars = new HashSet<char>(Path.GetInvalidFileNameChars());
            return new string(name.Where(c => !invalidChars.Contains(c)).ToArray());
        }

        /// <summary>
        /// The document name expression evaluated on the template's parameters; the template's name
        /// when it gives nothing.
        /// </summary>
        public string GetReportFileName(ExpressReport report)
        {
            var name = string.IsNullOrEmpty(report.DocumentName) ? null : _expressionEvaluator.Evaluate(report.DocumentName, report.FakeReportEntity, out _)?.ToString();
            return string.IsNullOrEmpty(name) ? report.Name : name;
        }

        public void DefaultReportSaver(XtraReport xtraReport, Stream stream)
        {
            xtraReport.CreateDocument();
            xtraReport.PrintingSystem.SaveDocument(stream);
        }

        public Guid? SaveGeneratedReport(Guid templateUid, XtraReport xtraReport, string documentName, string userName)
        {
            using (var stream = new MemoryStream())
            {
                DefaultReportSaver(xtraReport, stream);
                stream.Position = 0;
                return _reportFileService.SaveReport(templateUid, GetValidName(documentName), DOCUMENT_EXTENSION, userName, stream)?.UID;
            }
        }

        /// <summary>
        /// Stores the report, exported as the options say, among the template's generated documents
        /// under the current user.
        /// </summary>
        public IEntity SaveReportAsToDB(ExpressReport expressReport, XtraReport xtraReport, string documentName, ExportOptionsBase exportOptions, IEntity entity)
        {
            using (var stream = new MemoryStream())
            {
                if (exportOptions is HtmlExportOptions htmlExportOptions)
                    xtraReport.ExportToHtml(stream, htmlExportOptions);
                else
                    DefaultReportSaver(xtraReport, stream);
                stream.Position = 0;
                _reportFileService.SaveReport(expressReport.UID, GetValidName(documentName), GetFileExt(exportOptions), _securityService.GetCurrentUserName(), stream);
            }
            return entity;
        }

        /// <summary>
        /// Gives the entity to every parameter called from an object whose type the entity has (an
        /// array parameter gets it added). True when any parameter took it.
        /// </summary>
        public bool FillParametersDefaultValues(IEntity entity, ExpressReport report)
        {
            var filled = false;
            foreach (var parameter in report.Parameters.Where(parameter => parameter.CallFromObject && IsOfType(entity.EntityType, parameter.TypeName, report.GetModel())))
            {
                if (parameter.IsArray && report.FakeReportEntity[parameter.Key] is ReportArrayType array)
                    array.Add(entity);
                else
                    report.FakeReportEntity[parameter.Key] = entity;
                filled = true;
            }
            return filled;
        }

        /// <summary>
        /// The template's current version; null for an unknown or deleted template and for an
        /// identifier that is not a GUID.
        /// </summary>
        public ExpressReport GetExpressReport(IUniqueIdentifier uid)
        {
            var guid = uid.AsGuid();
            return guid == null ? null : GetExpressReport(guid.Value);
        }

        public List<ExpressReport> GetExpressReports()
        {
            using (var context = _reportsContextFactory.CreateContext())
            {
                var groups = context.GetReportGroups().ToDictionary(group => group.UID, group => group.GroupName);
                return context.GetReports().ToList()
                    .Select(report => CreateExpressReport(report, groups.TryGetValue(report.GroupID, out var groupName) ? groupName : null))
                    .ToList();
            }
        }

        /// <summary>
        /// Ties the parts of a loaded definition back to the report and its model: the data sources
        /// and every type data to the report, the properties and catalogs to the types they are read
        /// against, the child types to the model, and one caller for each parameter.
        /// </summary>
        public void SetupNonserializedData(ExpressReport expressReport)
        {
            var model = expressReport.GetModel();
            foreach (var parameter in expressReport.Parameters)
                parameter.TypeData.Report = expressReport;
            foreach (var dataSource in expressReport.DataSources)
            {
                dataSource.Report = expressReport;
                // A source whose type the model no longer has is left out, as the data set leaves it out.
                var entityType = model.GetEntityType(dataSource.TypeName);
                if (entityType == null)
                    continue;
                SetupTypeData(dataSource.TypeData, expressReport, new EntityTypeContext(entityType));
            }
            expressReport.Callers = expressReport.Parameters
                .Select(parameter => new ExpressReportCallerParameter { ParameterKey = parameter.Key, CallFromObject = parameter.CallFromObject, Parameter = parameter })
                .ToList();
        }

        public string ConvertDataToXml<TType>(TType data)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(TType)).Serialize(writer, data);
                return writer.ToString();
            }
        }

        /// <summary>
        /// An empty text gives the type's default value.
        /// </summary>
        public TType ConvertXmlToData<TType>(string xmlData)
        {
            if (string.IsNullOrEmpty(xmlData))
                return default(TType);
            using (var reader = new StringReader(xmlData))
            {
                return (TType)new XmlSerializer(typeof(TType)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The query of one data source, with the parameters named in it rather than given values.
        /// </summary>
        public string GetQuery(ExpressReport report, ExpressReportDataSource dataSource)
        {
            return _expressReportCreator.GetQuery(dataSource, report.FakeReportEntity.GetParametersFakeValues());
        }

        private ExpressReport GetExpressReport(Guid uid)
        {
            using (var context = _reportsContextFactory.CreateContext())
            {
                var report = context.FindReport(uid);
                return report == null ? null : CreateExpressReport(report, context.GetGroup(report.GroupID)?.GroupName);
            }
        }

        private ExpressReport CreateExpressReport(Report report, string groupName)
        {
            var expressReport = _expressReportCreator.CreateExpressReport(groupName);
            expressReport.UID = report.UID;
            expressReport.Name = report.Name;
            expressReport.Parameters = ConvertXmlToData<List<ExpressReportParameter>>(report.Parameters) ?? new List<ExpressReportParameter>();
            expressReport.DataSources = ConvertXmlToData<List<ExpressReportDataSource>>(report.DataSources) ?? new List<ExpressReportDataSource>();
            expressReport.DataRelations = ConvertXmlToData<List<ExpressReportDataRelation>>(report.DataRelations) ?? new List<ExpressReportDataRelation>();
            expressReport.ReportLayout = report.ReportLayout ?? string.Empty;
            expressReport.CustomParametersFormWpf = report.CustomParametersFormWpf ?? string.Empty;
            expressReport.UseCustomParametersForm = report.UseCustomParametersForm;
            expressReport.CallFromObject = report.CallFromObject;
            expressReport.CallFromMenu = report.CallFromMenu;
            expressReport.PreviewOnGeneration = report.PreviewOnGeneration;
            expressReport.DocumentName = report.DocumentName;
            expressReport.Icon = _entityIconTable.GetIconById(report.IconId) ?? expressReport.Icon;
            expressReport.RefreshParametersEntityType(new UniqueIdentifierGuid(report.UID));
            SetupNonserializedData(expressReport);
            return expressReport;
        }

        private ReportView CreateReportView(Report report, string groupName)
        {
            return new ReportView(report.UID, report.Name, groupName, report.GroupID, report.PreviewOnGeneration, report.CallFromMenu, report.Parameters,
                report.DataSources, report.DocumentName, _entityIconTable.GetIconById(report.IconId), this, _expressReportCreator, _expressionConverter);
        }

        /// <summary>
        /// Writes the definition as a new version (or the first one) of its template, in the group of
        /// its name, which is added when there is none yet. A template without an identifier gets
        /// one.
        /// </summary>
        private ReportView StoreReport(ExpressReport expressReport, IEnumerable<string> tags, bool isNew)
        {
            using (var context = _reportsContextFactory.CreateContext())
            {
                var group = context.GetReportGroups().FirstOrDefault(it => it.GroupName == expressReport.Group);
                if (group == null)
                {
                    group = new ReportGroup { UID = Guid.NewGuid(), GroupName = expressReport.Group };
                    context.AddGroup(group);
                }
                if (expressReport.UID == Guid.Empty)
                    expressReport.UID = Guid.NewGuid();
                var report = new Report
                {
                    UID = expressReport.UID,
                    ModifiedAt = DateTime.Now,
                    ModifiedBy = _securityService.GetCurrentUserName(),
                    GroupID = group.UID,
                    Tag = string.Join(";", tags)
                };
                SetExpressReport(report, expressReport);
                if (isNew)
                    context.AddReport(report);
                else
                    context.ChangeReport(report);
                context.SaveChanges();
                return CreateReportView(report, group.GroupName);
            }
        }

        private List<ReportView> GetLoadedReports()
        {
            lock (_forLock)
            {
                if (_reports != null)
                    return _reports.ToList();
            }
            Refresh();
            lock (_forLock)
            {
                return _reports.ToList();
            }
        }

        /// <summary>
        /// Puts the view in place of the kept one with the same identifier; null only removes it.
        /// </summary>
        private void ReplaceView(Guid uid, ReportView view)
        {
            lock (_forLock)
            {
                if (_reports == null)
                    return;
                _reports.RemoveAll(report => report.UID == uid);
                if (view != null)
                    _reports.Add(view);
            }
        }

        private static Dictionary<string, List<ReportView>> ByGroup(IEnumerable<ReportView> reports)
        {
            return reports.GroupBy(report => report.DisplayGroup).ToDictionary(group => group.Key, group => group.ToList());
        }

        private static bool IsOfType(EntityType entityType, string typeName, IModel model)
        {
            return entityType != null && (entityType.Name == typeName || model.IsSubclassOf(entityType.Name, typeName));
        }

        private void SetupTypeData(ExpressReportTypeData typeData, ExpressReport report, EntityTypeContext context)
        {
            typeData.Report = report;
            foreach (var childType in typeData.ChildTypes)
                childType.Model = report.GetModel();
            foreach (var property in typeData.Properties)
            {
                property.DataSourceEntityTypes = context;
                // The columns chosen under a reference or an array are read against the property's
                // type; a property the type no longer has keeps its columns as they are.
                if (property is ExpressReportCommonProperty commonProperty && commonProperty.TypeData != null)
                {
                    EntityType propertyType;
                    try
                    {
                        propertyType = new CombinedEntityPropertyInfo(context.This, commonProperty.Key).PropertyType;
                    }
                    catch (ArgumentNullException)
                    {
                        continue;
                    }
                    SetupTypeData(commonProperty.TypeData, report, new EntityTypeContext(propertyType, context));
                }
            }
            foreach (var catalog in typeData.Catalogs)
            {
                catalog.DataSourceEntityTypes = context;
                if (catalog.TypeData != null)
                    SetupTypeData(catalog.TypeData, report, new EntityTypeContext(report.GetModel().GetEntityType(catalog.TypeName), context));
            }
        }
    }
}
