/*
 * Declares data access for reports and groups: a queryable report source, lookups by Guid, group
 * enumeration, and add, change and delete operations, where deletion also takes the current user,
 * a delete date and tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.ExpressReport {
    public interface IReportsReporitory {
        IQueryable<Report> GetReports();
        ReportGroup GetGroup(Guid groupUid);
        Report FindReport(Guid reportUID);
        IEnumerable<ReportGroup> GetReportGroups();

        void AddReport(Report report);

        void AddGroup(ReportGroup group);

        void ChangeReport(Report report);

        void DeleteReport(Report report, String currentUser, DateTime deleteDate, IEnumerable<string> tags);

    }
}
