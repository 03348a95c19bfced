/*
 * Declares a serializable exception type with the four usual constructors. It adds no state of its
 * own beyond a message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Dalritor.Toir.Entities.Exceptions
{
    /// <summary>
    /// Ошибка обращения к спецификации изделия.
    /// </summary>
    [Serializable]
    public class AircraftSpecificationException : Exception
    {
        public AircraftSpecificationException()
        {
        }

        public AircraftSpecificationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wraps an underlying exception so that callers can catch this type and still reach the
        /// original cause through InnerException.
        /// </summary>
        public AircraftSpecificationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected AircraftSpecificationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
