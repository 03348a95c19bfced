using System;

namespace Dalritor.Core.Common.Exceptions
{
    /// <summary>
    /// Искомый объект не найден.
    /// </summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string objectName, string message)
            : base(message)
        {
            ObjectName = objectName;
        }

        /// <summary>Вид объекта, который не найден (например, "File")</summary>
        public string ObjectName { get; }
    }
}
