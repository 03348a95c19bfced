/*
 * Stores and lists generated report files. AddNew writes the content to a file table and stages a
 * ReportFile row in an Entity Framework context that each instance creates and owns. Both Find
 * overloads join files to the newest version of their template, its group, the attachment row and
 * the creating user. The paged overload turns grid filter and sort models into expression trees
 * that run in the database. The other overload applies fixed criteria in SQL, then checks select
 * rights per template in memory. Writes are only staged until SaveChanges, and Dispose releases
 * the context.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

using Dalritor.Core.Extensions;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Helpers;
using Dalritor.Core.Security;

#endregion

namespace Dalritor.ExpressReport
{
    public class ReportFileContext : IReportFileContext
    {
        /// <summary>
        /// Created in the constructor and released in Dispose, so each instance holds exactly one
        /// context for its whole life.
        /// </summary>
        private readonly DboContext _context;
        private readonly IFileTable _fileTable;
        private readonly ISecurityService _securityService;

        public ReportFileContext(IFileTable fileTable, IDbContextFactory<DboContext> dbContextFactory, ISecurityService securityService)
        {
            _context = dbContextFactory.Create();
            _fileTable = fileTable;
            _securityService = securityService;
        }

        public ReportFile CreateReportFile()
        {
            // DbSet.Create only builds an instance; it is not tracked until passed to AddNew and
            // saved.
            return _context.ReportFiles.Create();
        }

        /// <summary>
        /// The file content is written first, and its id and creation time are copied onto the
        /// entity. The row is only added to the context, so nothing reaches the ReportFiles table
        /// until SaveChanges is called.
        /// </summary>
        public void AddNew(ReportFile entity, Guid templateUid, string documentName, string extension, string userName, System.IO.Stream stream)
        {
            var reportFile = _fileTable.SaveFile(documentName, extension, null, stream);
            entity.UID = Guid.NewGuid();
            entity.AttachmentId = reportFile.Id;
            // Falls back to the local clock when the file table returns no creation time.
            entity.CreatedAt = reportFile.CreatedAt ?? DateTime.Now;
            entity.CreatedBy = userName;
            entity.TemplateID = templateUid;
            _context.ReportFiles.Add(entity);
        }

        /// <summary>
        /// The filters are ANDed together and the sortings applied before counting, so totalCount
        /// reflects all matches while the returned list holds only the requested page.
        /// </summary>
        public List<ReportFileData> Find(IUniqueIdentifier reportTemplateId, RecordsPaging paging, IEnumerable<StoreFilterViewModel> filters, IEnumerable<DataGridSortViewModel> sortings,
            out int totalCount)
        {
            var reportFiles = _context.ReportFiles.Include("Attachment").As<IQueryable<ReportFile>>();

            // Report may hold several rows per UID; this keeps the greatest ModifiedAt for each
            // UID so the next join picks only the newest row of each template.
            var lastVersionOfReport = _context.Report.GroupBy(report => report.UID)
                .Select(report => new { UID = report.Key, LastModifiedAt = report.Max(property => property.ModifiedAt) });

            // When AsGuid yields null, Guid.Empty is used, which matches only files whose
            // TemplateID is the empty Guid.
            var reportTemplateGuid = GuidUtility.AsGuid(reportTemplateId) ?? Guid.Empty;
            reportFiles = reportFiles.Where(item => item.TemplateID == reportTemplateGuid);

            // Every step is an inner join, so a file drops out when its template, group,
            // attachment row or creating user is missing. Two Report rows sharing a UID and the
            // same greatest ModifiedAt would list the file twice.
            var files = reportFiles
                .Join(lastVersionOfReport, i => i.TemplateID, p => p.UID, (i, p) => new { ReportFile = i, LastModifiedAt = p.LastModifiedAt })
                .Join(_context.Report, i => new { key1 = i.ReportFile.TemplateID, key2 = i.LastModifiedAt }, p => new { key1 = p.UID, key2 = p.ModifiedAt }, (i, p) => new { i.ReportFile, Report = p })
                .Join(_context.ReportGroup, i => i.Report.GroupID, p => p.UID, (i, p) => new { Report = i.ReportFile, Group = p, TemplateName = i.Report.Name })
                .Join(_context.FileTableData, i => i.Report.AttachmentId, p => p.Id, (i, p) => new { i.Report, i.Group, File = p, i.TemplateName })
                .Join(_context.SysUser, i => i.Report.CreatedBy, p => p.UserName, (i, p) => new ReportFileData
                {
                    CreatedByUser = p,
                    Report = i.Report,
                    Group = i.Group,
                    File = i.File,
                    TemplateName = i.TemplateName
                });

            if (filters.IsSet())
            {
                files = ApplyFilters(files, filters);
            }

            if (sortings.IsSet())
            {
                files = ApplySorting(files, sortings);
            }

            // Counted after filtering but before Skip and Take, giving the grid the full number of
            // matches.
            totalCount = files.Count();

            if (paging != null)
            {
                // Entity Framework needs an ordered query before Skip, so file name is the default
                // order when no sorting was given.
                if (!sortings.IsSet())
                    files = files.OrderBy(item => item.File.Name);

                // A null Offset starts at the first row, and a null Count returns everything after
                // the offset. Offset 20 with Count 10 returns matches 21 to 30.
                files = files.Skip(paging.Offset ?? 0);

                if (paging.Count != null)
                    files = files.Take(paging.Count.Value);
            }

            return files.ToList();
        }

        private IQueryable<ReportFileData> ApplyFilters(IQueryable<ReportFileData> query, IEnumerable<StoreFilterViewModel> filters)
        {
            // One shared parameter is used by every sub-expression so the final lambda binds them
            // all to the same row.
            var parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ReportFileData), "x");

            var finalExpression = GetFilterExpression(parameterExpression, filters, "and");

            // Null only when the filters enumerate to nothing, in which case the query is left
            // unfiltered.
            if (finalExpression == null)
                return query;

            var filterExpression = Expression.Lambda<Func<ReportFileData, bool>>(finalExpression, parameterExpression);

            query = query.Where(filterExpression);
            return query;
        }

        /// <summary>
        /// Maps a grid field name to a dotted property path on ReportFileData, which
        /// GetPropertyExpression then walks.
        /// </summary>
        private string GetPropertyName(string filterField)
        {
            switch (filterField)
            {
                case "name":
                    return "File.Name";
                case "createdAt":
                    return "Report.CreatedAt";
                case "createdBy.name":
                    return "CreatedByUser.Name";

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a member chain one segment at a time, so "CreatedByUser.Name" becomes
        /// x.CreatedByUser, then .Name.
        /// </summary>
        private System.Linq.Expressions.Expression GetPropertyExpression(System.Linq.Expressions.Expression parameterExpression, string complexPropertyName)
        {
            var propertyExpression = parameterExpression;
            var properties = complexPropertyName.Split('.');
            foreach (string property in properties)
            {
                propertyExpression = System.Linq.Expressions.Expression.Property(propertyExpression, property);
            }

            return propertyExpression;
        }

        private System.Linq.Expressions.Expression GetFilterExpression(System.Linq.Expressions.Expression parameterExpression, StoreFilterViewModel filter)
        {
            var propertyName = this.GetPropertyName(filter.Field);
            var propertyExpression = this.GetPropertyExpression(parameterExpression, propertyName);
            // The constant starts out typed as string, which fits the string methods and
            // comparisons on string properties.
            var constantExpression = System.Linq.Expressions.Expression.Constant(filter.Value);

            // A DateTime property needs a DateTime constant, or the comparison nodes fail their
            // type checks. DateTime.Parse uses the current culture and throws FormatException on
            // text it cannot read.
            if (propertyExpression.Type == typeof(DateTime))
                constantExpression = Expression.Constant(DateTime.Parse(filter.Value));


            // The Contains, StartsWith and EndsWith branches call string instance methods, so they
            // only build for string properties.
            switch (filter.Comparator)
            {
                case StoreFilterViewModel.FilterComparator.Contains:
                    return System.Linq.Expressions.Expression.Call(propertyExpression,
                        typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                        constantExpression);
                case StoreFilterViewModel.FilterComparator.NotContains:
                    return System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.Call(propertyExpression,
                        typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                        constantExpression));
                case StoreFilterViewModel.FilterComparator.StartWith:
                    return System.Linq.Expressions.Expression.Call(propertyExpression,
                        typeof(string).GetMethod("StartsWith", new Type[] { typeof(string) }),
                        constantExpression);
                case StoreFilterViewModel.FilterComparator.EndWith:
                    return System.Linq.Expressions.Expression.Call(propertyExpression,
                        typeof(string).GetMethod("EndsWith", new Type[] { typeof(string) }),
                        constantExpression);
                case StoreFilterViewModel.FilterComparator.Equal:
                    return System.Linq.Expressions.Expression.Equal(propertyExpression, constantExpression);
                case StoreFilterViewModel.FilterComparator.NotEqual:
                    return System.Linq.Expressions.Expression.NotEqual(propertyExpression, constantExpression);
                case StoreFilterViewModel.FilterComparator.LessThan:
                    return System.Linq.Expressions.Expression.LessThan(propertyExpression, constantExpression);
                case StoreFilterViewModel.FilterComparator.LessThanOrEqual:
                    return System.Linq.Expressions.Expression.LessThanOrEqual(propertyExpression, constantExpression);
                case StoreFilterViewModel.FilterComparator.GreaterThan:
                    return System.Linq.Expressions.Expression.GreaterThan(propertyExpression, constantExpression);
                case StoreFilterViewModel.FilterComparator.GreaterThanOrEqual:
                    return System.Linq.Expressions.Expression.GreaterThanOrEqual(propertyExpression, constantExpression);
                // Any comparator not listed is treated as Contains.
                default:
                    return System.Linq.Expressions.Expression.Call(propertyExpression,
                        typeof(string).GetMethod("Contains", new Type[] { typeof(string) }),
                        constantExpression);
            }
        }
        /// <summary>
        /// Folds the filters from the left. For filters A, B and C with "and", the result is (A And
        /// B) And C. The first filter is taken as it is, no filters give null, and an unknown logic
        /// value throws only once a second filter is reached.
        /// </summary>
        private System.Linq.Expressions.Expression GetFilterExpression(System.Linq.Expressions.Expression parameterExpression, IEnumerable<StoreFilterViewModel> filters, string logic)
        {
            System.Linq.Expressions.Expression filterExpression = null;
            foreach (var filter in filters)
            {
                var currentExpression = GetFilterExpression(parameterExpression, filter);
                if (filterExpression == null)
                {
                    filterExpression = currentExpression;
                    continue;
                }

                switch (logic)
                {
                    case "or":
                        filterExpression = System.Linq.Expressions.Expression.Or(filterExpression, currentExpression);
                        break;
                    case "and":
                        filterExpression = System.Linq.Expressions.Expression.And(filterExpression, currentExpression);
                        break;
                    default:
                        throw new NotImplementedException(string.Format("Неизвестная логика соединения '{0}'", logic));
                }
            }

            return filterExpression;
        }

        /// <summary>
        /// The starting query is cast so result has a value when no selector matches. For each
        /// item, a recognized selector sets result to query ordered by that column, descending when
        /// desc is set; other selectors leave result as it was.
        /// </summary>
        private IOrderedQueryable<ReportFileData> ApplySorting(IQueryable<ReportFileData> query, IEnumerable<DataGridSortViewModel> sortings)
        {
            IOrderedQueryable<ReportFileData> result = (IOrderedQueryable<ReportFileData>)query;

            foreach (var item in sortings)
            {
                if (item.selector == "name")
                {
                    result = item.desc ? query.OrderByDescending(d => d.File.Name) : query.OrderBy(d => d.File.Name);

                }
                else if (item.selector == "createdAt")
                {
                    result = item.desc ? query.OrderByDescending(d => d.Report.CreatedAt) : query.OrderBy(d => d.Report.CreatedAt);

                }
                else if (item.selector == "createdBy.name")
                {
                    result = item.desc ? query.OrderByDescending(d => d.CreatedByUser.Name) : query.OrderBy(d => d.CreatedByUser.Name);

                }
            }
            return result;
        }

        public ReportFile Get(Guid uid)
        {
            // DbSet.Find checks entities already tracked by the context before querying the
            // database, and returns null when the key is absent.
            return _context.ReportFiles.Find(uid);
        }

        /// <summary>
        /// Criteria on the ReportFile rows are applied before the joins, so they run in the
        /// database.
        /// </summary>
        public List<ReportFileData> Find(GeneratedReportFilter filter)
        {
            var files = _context.ReportFiles.Include("Attachment").As<IQueryable<ReportFile>>();

            // The Contains call on the CreatedBy list becomes an IN clause over user names.
            if (filter.CreatedBy.IsSet())
            {
                files = files.Where(item => filter.CreatedBy.Contains(item.CreatedBy));
            }

            // Both date bounds are inclusive.
            if (filter.CreatedAtFrom != null)
            {
                files = files.Where(item => item.CreatedAt >= filter.CreatedAtFrom.Value);
            }

            if (filter.CreatedAtTill != null)
            {
                files = files.Where(item => item.CreatedAt <= filter.CreatedAtTill.Value);
            }

            if (filter.TemplateUid != null)
            {
                files = files.Where(item => item.TemplateID == filter.TemplateUid);
            }

            var lastVersionOfReport = _context.Report.GroupBy(report => report.UID)
                .Select(report => new { UID = report.Key, LastModifiedAt = report.Max(property => property.ModifiedAt) });

            // Uses the same latest-version and inner-join chain as the paged Find, but flattens
            // names and dates into the projection so they can be copied into ReportFileData in
            // memory.
            var reportFiles = files
                .Join(lastVersionOfReport, i => i.TemplateID, p => p.UID, (i, p) => new { ReportFile = i, LastModifiedAt = p.LastModifiedAt, i.TemplateID })
                .Join(_context.Report, i => new { key1 = i.ReportFile.TemplateID, key2 = i.LastModifiedAt }, p => new { key1 = p.UID, key2 = p.ModifiedAt }, (i, p) => new { i.ReportFile, Report = p, i.TemplateID })
                .Join(_context.ReportGroup, i => i.Report.GroupID, p => p.UID, (i, p) => new { i.ReportFile, Group = p, GroupName = p.GroupName, TemplateName = i.Report.Name, i.TemplateID })
                .Join(_context.FileTableData, i => i.ReportFile.AttachmentId, p => p.Id, (i, p) => new { i.ReportFile, i.Group, i.GroupName, File = p, i.TemplateName, i.ReportFile.CreatedAt, AttachmentName = p.Name, i.TemplateID })
                .Join(_context.SysUser, i => i.ReportFile.CreatedBy, p => p.UserName, (i, p) => new { i.ReportFile, i.Group, i.GroupName, i.TemplateName, i.AttachmentName, i.File, CreatedBy = p, CreatedByUserName = p.Name, i.CreatedAt, i.TemplateID });

            // This name match still runs in SQL, because it is applied before AsEnumerable.
            if (!filter.Contains.IsNullOrEmpty())
            {
                reportFiles = reportFiles.Where(item => item.File.Name.Contains(filter.Contains));
            }

            // AsEnumerable moves evaluation into memory, because the security check cannot be
            // translated to SQL. Every joined row is fetched, and its template UID string is used
            // as the security object id for a Select-right check.
            var result = reportFiles.AsEnumerable()
                .Where(it => _securityService.IsSecurityAllowed(CustomSecurityObject.GetSecurityObjectBySoid(it.TemplateID.ToString()), SecurityRightTypes.Select, false))
                .Select(p => new ReportFileData
                {
                    CreatedByUser = p.CreatedBy,
                    CreatedByUserName = p.CreatedByUserName,
                    CreatedAt = p.CreatedAt,
                    Group = p.Group,
                    GroupName = p.GroupName,
                    File = p.File,
                    AttachmentName = p.AttachmentName,
                    TemplateName = p.TemplateName,
                    Report = p.ReportFile

                });

            // Take runs after the security check, so Count limits the rows the caller may see. No
            // order is applied, so which rows are kept depends on the order the database returns.
            if (filter.Count.HasValue)
            {
                result = result.Take(filter.Count.Value);

            }

            return result.ToList();
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Passes through to the context. Turning it off avoids change scans during many AddNew
        /// calls.
        /// </summary>
        public bool AutoDetectChangesEnabled
        {
            get { return _context.Configuration.AutoDetectChangesEnabled; }
            set { _context.Configuration.AutoDetectChangesEnabled = value; }
        }

        /// <summary>
        /// Reports whether any tracked entity, including ones staged by AddNew, is waiting to be
        /// saved.
        /// </summary>
        public bool HasChanges()
        {
            return _context.ChangeTracker.HasChanges();
        }

        public void SaveChanges()
        {
            // Persists everything staged in the context, including new ReportFile rows from
            // AddNew.
            _context.SaveChanges();
        }


    }
}
