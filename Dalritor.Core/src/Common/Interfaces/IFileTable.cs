using System.IO;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Represents table-based for attached files on issues.
    /// </summary>
    public interface IFileTable
    {
        /// <summary>
        /// Determine whether file with identifier <paramref name="id"/> exists and returns it.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Returns file or <see langword="null" />if file with id is not found.</returns>
        IAttachedFile GetFileById(int id);

        /// <summary>
        /// Creates an instance of AttachedFile and save it phisically.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="extension">The extension.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="content">The stream of file content.</param>
        /// <returns>The new saved file.</returns>
        IAttachedFile SaveFile(string name, string extension, string mimeType, Stream content);
    }
}
