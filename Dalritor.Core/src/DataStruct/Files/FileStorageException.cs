using System;
using System.Runtime.Serialization;

namespace Dalritor.Core.DataStruct.Files
{
    /// <summary>
    /// Исключение в FileStorage
    /// </summary>
    [Serializable]
    public class FileStorageException : Exception
    {
        #region Constructors
        /// <summary>
        /// Конструктор
        /// </summary>
        public FileStorageException()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public FileStorageException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public FileStorageException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        protected FileStorageException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
