using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// A statement named a table, view or other object that the database does not have.
    /// </summary>
    public class EntityManagerInvalidObjectNameException : ModelStorageException
    {
        public EntityManagerInvalidObjectNameException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
