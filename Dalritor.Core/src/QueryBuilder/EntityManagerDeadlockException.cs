using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// The database chose the command as a deadlock victim.
    /// </summary>
    public class EntityManagerDeadlockException : ModelStorageException
    {
        public EntityManagerDeadlockException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
