/*
 * Exception type for form manager errors, offering the usual three constructors plus a
 * serialization constructor.
 */
namespace Dalritor.Wpf.Controls.FormManager
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class FormManagerException : Exception
    {
        public FormManagerException()
        {
        }

        public FormManagerException(string message) : base(message)
        {
        }

        public FormManagerException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo, which runtime serialization of a
        /// Serializable exception relies on.
        /// </summary>
        protected FormManagerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
