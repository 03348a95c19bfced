/*
 * Declares a serializable exception type with the four usual constructors. It adds no fields, so
 * it carries only a message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Dalritor.Toir.Entities.Exceptions
{
    [Serializable]
    public class AikiMovementException : Exception
    {
        public AikiMovementException()
        {
        }

        public AikiMovementException(string message) : base(message)
        {
        }

        public AikiMovementException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The runtime formatter calls this to rebuild the exception from serialized data. It is
        /// protected so that derived types can chain to it.
        /// </summary>
        protected AikiMovementException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
