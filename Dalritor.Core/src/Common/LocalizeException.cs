/*
 * Declares a serializable exception type that wraps an inner exception with a message.
 */
using System;

namespace Dalritor.Core.Common
{
    [Serializable]
    public class LocalizeException : Exception
    {
        public LocalizeException(string message, Exception inner)
            : base(message, inner) { }
    }
}
