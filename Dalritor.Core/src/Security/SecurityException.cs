/*
 * Base exception for security errors; the storage and cannot-connect exceptions derive from it, so
 * catching this type also catches them.
 */
using System;

namespace Dalritor.Core.Security
{
    [Serializable]
    public class SecurityException : Exception
    {
        public SecurityException()
        {
        }

        public SecurityException(string message)
        : base(message)
        {
        }

        public SecurityException(string message, Exception innerException)
        : base(message, innerException)
        {
        }
    }
}
