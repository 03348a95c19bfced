using System;
using System.IO;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Provides a method for computing cryptographic hash values 
    /// </summary>
    public interface IHashProvider
    {
        /// <summary>
        /// Gets the name of hash function.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the size of produced hash in bytes.
        /// </summary>
        int HashSize { get; }

        /// <summary>
        /// Computes the hash for the specified bytes.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The byte array of hash value.</returns>
        /// <exception cref="ArgumentException">Size of <paramref name="data" /> must be <see cref="HashSize" />.</exception>
        byte[] ComputeHash(byte[] data);

        /// <summary>
        /// Computes the hash of data on the input stream.
        /// </summary>
        /// <param name="input">The input stream.</param>
        /// <returns>The byte array of hash value.</returns>
        byte[] ComputeHash(Stream input);

    }
}
