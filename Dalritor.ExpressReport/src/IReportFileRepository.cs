/*
 * Storage operations for saved report files. ReportFileService calls them in the order
 * CreateReportFile, AddNew with the metadata and content stream, then SaveChanges on the context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Helpers;

namespace Dalritor.ExpressReport
{
    public interface IReportFileRepository
    {
        void AddNew(ReportFile entity,  Guid templateUid, string documentName, string extension, string userName, Stream stream);
        ReportFile CreateReportFile();
        /// <summary>
        /// The paged search also reports the total number of matches through totalCount.
        /// </summary>
        List<ReportFileData> Find(IUniqueIdentifier reportTemplateId, RecordsPaging paging, IEnumerable<StoreFilterViewModel> filters, IEnumerable<DataGridSortViewModel> sortings,
            out int totalCount);
        List<ReportFileData> Find(GeneratedReportFilter filter);
        ReportFile Get(Guid uid);
    }
}
