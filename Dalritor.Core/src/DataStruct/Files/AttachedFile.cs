/*
 * Describes a file that is already stored. Its metadata comes from the caller, and its content is
 * fetched from IFileStorage by SHA-256 hash only when LoadAsync runs. For database writes it
 * stands for its row Id. The storage key and the exposed HashSha256 both come from the same
 * private array, so the two always agree.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Files
{
    public class AttachedFile : IAttachedFile, IValueInDbProvider
    {
        private readonly IFileStorage _fileStorage;
        /// <summary>
        /// Private copy of the hash, used as the storage key; HashSha256 wraps the same array
        /// read-only.
        /// </summary>
        private readonly byte[] _hash;

        public AttachedFile(string name, string extension, string mimeType, byte[] hashSha256, long size,
                            string createdBy, DateTime? createdAt,
                            int id, IFileStorage fileStorage)
        {
            _fileStorage = fileStorage;

            Name = name;
            Extension = extension;
            MimeType = mimeType;
            // ToArray copies the caller's array, so later changes to that array cannot alter the
            // key or the exposed hash.
            _hash = hashSha256.ToArray();
            HashSha256 = new ReadOnlyCollection<byte>(_hash);
            Size = size;
            CreatedBy = createdBy;
            CreatedAt = createdAt;
            Id = id;
        }

        public string Name { get; }

        public string Extension { get; }

        public string MimeType { get; }

        public ReadOnlyCollection<byte> HashSha256 { get; }

        public long Size { get; }

        public string CreatedBy { get; }

        public DateTime? CreatedAt { get; }

        public int Id { get; }

        public async Task<byte[]> LoadAsync()
        {
            // A new stream is requested from storage on every call and nothing is kept between
            // calls; the stream is disposed when reading ends.
            using (Stream stream = GetStream())
            {
                // The whole file is read into memory; reads repeat until it is filled or the stream ends,
                // and files over int.MaxValue bytes are not supported.
                byte[] value = new byte[stream.Length];
                int offset = 0;
                while (offset < value.Length)
                {
                    int read = await stream.ReadAsync(value, offset, value.Length - offset)
                                           .ConfigureAwait(false);
                    if (read == 0)
                    {
                        break;
                    }

                    offset += read;
                }

                return value;
            }
        }

        public object GetValueForDb()
        {
            // The file is written to the database as its integer row key, not as its content or
            // hash.
            return Id;
        }

        private Stream GetStream()
        {
            return _fileStorage.LoadByHashSha256(_hash);
        }
    }
}
