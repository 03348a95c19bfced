/*
 * Holds the content of a new attachment in memory and writes it to storage only when a database
 * value is first requested. Until then it has no hash, and Id stays -1 throughout. After saving,
 * GetValueForDb and HashSha256 delegate to the saved file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Files
{
    /// <summary>
    ///     Прикреплённый файл, который ещё не помещён в хранилище
    /// </summary>
    public class UnsavedAttachedFile : IAttachedFile, IValueInDbProvider
    {
        private readonly byte[] _content;
        private readonly IFileTable _fileTable;
        private readonly object _lock = new object();

        /// <summary>
        /// Null until the first GetValueForDb call, which sets it once under _lock.
        /// </summary>
        private IAttachedFile _attachedFile;

        public UnsavedAttachedFile(string name, string extension, string mimeType, byte[] content, IFileTable fileTable)
        {
            _content = content;
            _fileTable = fileTable;

            Name = name;
            Extension = extension;
            MimeType = mimeType;
        }

        public string Name { get; }

        public string Extension { get; }

        public string MimeType { get; }

        public string CreatedBy => null;

        public DateTime? CreatedAt => null;

        public int Id { get; } = -1;

        public ReadOnlyCollection<byte> HashSha256
        {
            get
            {
                if (_attachedFile == null)
                {
                    // The hash exists only after saving, so reading it earlier throws.
                    throw new InvalidOperationException();
                }

                return _attachedFile.HashSha256;
            }
        }

        public long Size => _content.Length;

        public object GetValueForDb()
        {
            lock (_lock)
            {
                if (_attachedFile == null)
                {
                    // The lock ensures that concurrent first calls save the content once and share
                    // one record.
                    _attachedFile = _fileTable.SaveFile(Name, Extension, MimeType, new MemoryStream(_content));
                }

                return _attachedFile.GetValueForDb();
            }
        }

        public Task<byte[]> LoadAsync()
        {
            // Hands back the held array itself, not a copy.
            return Task.Run(() => _content);
        }
    }
}
