using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// An object identifier that the database does not know.
    /// </summary>
    public class IdentifierIsNotFoundException : StorageException
    {
        public IdentifierIsNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
