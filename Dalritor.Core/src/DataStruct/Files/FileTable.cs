/*
 * Records attached files in the dbo.File table and returns them as AttachedFile objects bound to
 * the file storage. SaveFile first writes the content to storage to obtain its hash, then inserts
 * a row with the name, normalized extension, hash, size, current user and local time. GetFileById
 * reads such a row back. Each call opens and disposes its own DboContext.
 */
using System;
using System.IO;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Files
{
    public class FileTable : IFileTable
    {
        private readonly IFileStorage _fileStorage;
        private readonly ISecurityService _securityService;
        private readonly IDbContextFactory<DboContext> _dbContextFactory;

        public FileTable(IFileStorage fileStorage, ISecurityService securityService, IDbContextFactory<DboContext> dbContextFactory)
        {
            _fileStorage = fileStorage;
            _securityService = securityService;
            _dbContextFactory = dbContextFactory;
        }

        public IAttachedFile GetFileById(int id)
        {
            using (DboContext context = _dbContextFactory.Create())
            {
                // SingleOrDefault also throws if more than one row matches, so Id is expected to
                // be unique.
                FileTableData fileTableData = context.FileTableData.SingleOrDefault(_ => _.Id == id);
                if (fileTableData == null)
                {
                    // A missing row raises this module's FileNotFoundException, not the System.IO
                    // one.
                    throw new FileNotFoundException($"Файл с идентификатором {id} не найден в таблице [dbo].[File]");
                }

                return new AttachedFile(fileTableData.Name, fileTableData.Extension, fileTableData.MimeType,
                                        fileTableData.Sha256, fileTableData.Size,
                                        fileTableData.CreatedBy, fileTableData.CreatedAt,
                                        id, _fileStorage);
            }
        }

        public IAttachedFile SaveFile(string name, string extension, string mimeType, Stream content)
        {
            // Normalizes the extension: ".PDF" becomes "pdf", "." becomes empty and then null, and
            // null stays null.
            string extensionNormalized = extension?.Trim('.')
                                                   .ToLower();

            if (extensionNormalized == string.Empty)
            {
                extensionNormalized = null;
            }

            // Content goes to storage before the row is added. Save leaves the stream read to its
            // end, which does not change the Length read next.
            byte[] hash = _fileStorage.Save(content);
            long size = content.Length;

            using (DboContext context = _dbContextFactory.Create())
            {
                string userName = _securityService.GetCurrentUserName();
                DateTime now = DateTime.Now;

                var tableData = new FileTableData
                                {
                                    Name = name,
                                    Extension = extensionNormalized,
                                    MimeType = mimeType,
                                    Sha256 = hash,
                                    Size = size,
                                    CreatedBy = userName,
                                    CreatedAt = now
                                };

                context.FileTableData.Add(tableData);

                try
                {
                    // Only System.Data.DataException is wrapped; any other exception from
                    // SaveChanges passes through unchanged.
                    context.SaveChanges();
                }
                catch (System.Data.DataException ex)
                {
                    throw new FileTableException("Не удалось вставить запись в таблицу dbo.File", ex);
                }

                // tableData.Id is read after SaveChanges, so it holds the key assigned to the
                // newly inserted row.
                return new AttachedFile(name, extensionNormalized, mimeType, hash, size, userName, now, tableData.Id, _fileStorage);
            }
        }
    }
}
