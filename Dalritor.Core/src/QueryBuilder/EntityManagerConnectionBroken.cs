using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// The connection to the database was lost.
    /// </summary>
    public class EntityManagerConnectionBroken : ModelStorageException
    {
        public EntityManagerConnectionBroken(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
