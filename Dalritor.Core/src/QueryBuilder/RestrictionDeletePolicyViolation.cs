using System;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// Deleting was refused by a delete policy; the message tells the user why.
    /// </summary>
    public class RestrictionDeletePolicyViolation : ModelStorageException
    {
        public RestrictionDeletePolicyViolation(string message)
            : base(message)
        {
        }

        public RestrictionDeletePolicyViolation(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
