using System;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Basic generic interface for unique identifier.
    /// </summary>
    public interface IUniqueIdentifier : IEquatable<IUniqueIdentifier>
    {
        /// <summary>
        /// Returns string representation of UnqiueIdentifier.
        /// </summary>
        /// <returns></returns>
        string ToString();

        /// <summary>
        /// Returns string representation of UnqiueIdentifier.
        /// </summary>
        string ToString(string format);

        /// <summary>
        /// Returns a table depended string representation.
        /// </summary>
        string ToStorageTypeDependedString();

        /// <summary>
        /// Returns a table depended byte array representation.
        /// </summary>
        byte[] ToOracleByteArray();
    }
}
