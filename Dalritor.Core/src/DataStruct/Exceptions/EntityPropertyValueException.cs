/*
 * Exception for an invalid property value of an entity; it is serializable and carries a message
 * and, optionally, the exception that caused it.
 */
using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Недопустимое значение свойства объекта
    /// </summary>
    [Serializable]
    public class EntityPropertyValueException : Exception
    {
        public EntityPropertyValueException(string message)
            : base(message)
        {
        }

        public EntityPropertyValueException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
