using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// A storage failure while reading or writing model data.
    /// </summary>
    public class ModelStorageException : StorageException
    {
        public ModelStorageException(string message)
            : base(message)
        {
        }

        public ModelStorageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
