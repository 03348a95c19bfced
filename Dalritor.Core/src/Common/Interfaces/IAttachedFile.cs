using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Represents an attached file to a document or to an issue.
    /// </summary>
    public interface IAttachedFile : IValueInDbProvider
    {
        /// <summary>
        /// Gets uniqie identifier.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets name of the file.
        /// </summary>
        /// <remarks>
        /// The name does not contains extension.
        /// </remarks>
        string Name { get; }

        /// <summary>
        /// Gets the extension of the file.
        /// </summary>
        /// <remarks>
        /// The extension contains dot e.g. ".txt"
        /// </remarks>
        string Extension { get; }

        /// <summary>
        /// Gets MIME type of the file.
        /// </summary>
        string MimeType { get; }

        /// <summary>
        /// Gets the hash sha256.
        /// </summary>
        ReadOnlyCollection<byte> HashSha256 { get; }

        /// <summary>
        /// Gets the size of the file in bytes.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Gets user that created the file record.
        /// </summary>
        string CreatedBy { get; }

        /// <summary>
        /// Gets the date and time of the file record create.
        /// </summary>
        Nullable<DateTime> CreatedAt { get; }

        /// <summary>
        /// Loads file content into byte array
        /// </summary>
        /// <returns>The byte array of the content of the filea.</returns>
        Task<byte[]> LoadAsync();
    }
}
