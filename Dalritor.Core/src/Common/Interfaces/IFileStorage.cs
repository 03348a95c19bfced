using System.IO;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Represents storage for large binary files.
    /// </summary>
    public interface IFileStorage
    {
        /// <summary>
        /// Loads content of file by hash sha256.
        /// </summary>
        /// <param name="hash">The hash sha256.</param>
        /// <returns>The <see cref="System.IO.Stream" /> of the content of the file.</returns>
        Stream LoadByHashSha256(byte[] hash);

        /// <summary>
        /// Saves the specified content.
        /// </summary>
        /// <param name="content">The content to save.</param>
        /// <returns>The cryptographic hash of content.</returns>
        byte[] Save(Stream content);
    }
}
