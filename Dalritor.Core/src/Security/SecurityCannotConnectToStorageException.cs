/*
 * Exception for failures to reach security storage; its single constructor takes a message and the
 * causing exception.
 */
using System;

namespace Dalritor.Core.Security
{
    public class SecurityCannotConnectToStorageException : SecurityException
    {
        public SecurityCannotConnectToStorageException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
