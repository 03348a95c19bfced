using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// A database command ran out of time.
    /// </summary>
    public class EntityManagerTimeoutException : ModelStorageException
    {
        public EntityManagerTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
