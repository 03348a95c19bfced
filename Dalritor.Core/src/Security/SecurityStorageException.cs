/*
 * Security exception for storage errors that carries a message and the underlying cause.
 */
using System;

namespace Dalritor.Core.Security
{
    public class SecurityStorageException : SecurityException
    {
        public SecurityStorageException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
