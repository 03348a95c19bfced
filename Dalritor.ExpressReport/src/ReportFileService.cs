/*
 * Forwards report file operations to one IReportFileContext and reads stored document content
 * through the file table and file storage. The context is created once in the constructor and kept
 * for the service's lifetime. Because the registry makes this service a singleton, every caller
 * shares that single context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Helpers;
using Dalritor.Core.Security;

namespace Dalritor.ExpressReport
{
    public class ReportFileService : IReportFileService
    {        
        private readonly IReportFileContext _context;
        
        private readonly IFileTable _fileTable;
        private readonly IFileStorage _fileStorage;

        public ReportFileService(IReportFileContextFactory reportContextFactory, IFileTable fileTable, IFileStorage fileStorage)
        {
            _context = reportContextFactory.CreateContext();
            _fileTable = fileTable;
            _fileStorage = fileStorage;
        }

        public ReportFile Get(IUniqueIdentifier uid)
        {
            // A null result means the identifier is not a Guid; it is rejected with
            // ArgumentException instead of being passed to the context.
            var guid = uid.AsGuid();
            if (guid == null)
            {
                throw new ArgumentException("Uid is not Guid");
            }
            return _context.Get(guid.Value);
        }
        
        public Stream ReadReportDocument(int attachmentId)
        {
            Stream stream = null;
            // The attachment id is looked up in the file table first; the content itself is then
            // loaded from storage by its SHA-256 hash.
            var file = _fileTable.GetFileById(attachmentId);
            if (file != null)
            {
                stream = _fileStorage.LoadByHashSha256(file.HashSha256.ToArray());
            }
            // Null when the file table has no entry for attachmentId.
            return stream;
        }

        public ReportFile SaveReport(Guid templateUid, string documentName, string extension, string userName, Stream stream)
        {
            // The entity comes from the context so AddNew can attach it; nothing is written until
            // SaveChanges, and the returned entity is the one that was saved.
            var report = _context.CreateReportFile();
            _context.AddNew(report, templateUid, documentName, extension, userName, stream);
            _context.SaveChanges();
            return report;
        }

        public List<ReportFileData> Search(GeneratedReportFilter filter)
        {
            return _context.Find(filter);
        }
        public List<ReportFileData> Search(IUniqueIdentifier reportTemplateId, RecordsPaging paging, IEnumerable<StoreFilterViewModel> filters, IEnumerable<DataGridSortViewModel> sortings, out int totalCount)
        {
            return _context.Find(reportTemplateId, paging, filters, sortings, out totalCount);
        }
    }
}
