using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// A failure of the database storage.
    /// </summary>
    public class StorageException : Exception
    {
        public StorageException(string message)
            : base(message)
        {
        }

        public StorageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
