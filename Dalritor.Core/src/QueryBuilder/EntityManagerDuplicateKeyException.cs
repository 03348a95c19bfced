using System;
using System.Collections.Generic;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// A unique index was violated: the index name and the duplicate values by column.
    /// </summary>
    public class EntityManagerDuplicateKeyException : ModelStorageException
    {
        public EntityManagerDuplicateKeyException(string message, Exception innerException, string relationName, Dictionary<string, string> duplicateValues)
            : base(message, innerException)
        {
            RelationName = relationName;
            DuplicateValues = duplicateValues;
        }

        public string RelationName { get; }

        public Dictionary<string, string> DuplicateValues { get; }
    }
}
