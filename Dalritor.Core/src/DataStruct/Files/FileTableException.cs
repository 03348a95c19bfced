using System;
using System.Runtime.Serialization;

namespace Dalritor.Core.DataStruct.Files
{
    /// <summary>
    /// Исключение в FileTable
    /// </summary>
    [Serializable]
    public class FileTableException : Exception
    {
        #region Constructors
        /// <summary>
        /// Конструктор
        /// </summary>
        public FileTableException()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public FileTableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public FileTableException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        protected FileTableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
