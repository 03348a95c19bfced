/*
 * Service-level access to generated report files: save a document stream, read one back by
 * attachment id, search, and fetch by identifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Helpers;
using Dalritor.Core.Security;

namespace Dalritor.ExpressReport
{
    public interface IReportFileService
    {
        ReportFile SaveReport(Guid templateUid, string documentName, string extension, string userName, Stream stream);
        /// <summary>
        /// In ReportFileService this returns null when no file has the given id.
        /// </summary>
        Stream ReadReportDocument(int attachmentId);
        List<ReportFileData> Search(GeneratedReportFilter filter);
        List<ReportFileData> Search(IUniqueIdentifier reportTemplateId, RecordsPaging paging, IEnumerable<StoreFilterViewModel> filters, IEnumerable<DataGridSortViewModel> sortings,
            out int totalCount);

        /// <summary>
        /// Takes an IUniqueIdentifier rather than a Guid; the implementation rejects ids that do
        /// not convert to a Guid.
        /// </summary>
        ReportFile Get(IUniqueIdentifier uid);
    }
}
