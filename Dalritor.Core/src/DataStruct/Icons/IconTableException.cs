/*
 * Declares a serializable exception type that can carry an optional message and an inner exception
 * for the cause.
 */
namespace Dalritor.Core.DataStruct.Icons
{
    #region Exceptions

    [System.Serializable]
    public class IconTableException : System.Exception
    {
        public IconTableException() { }
        public IconTableException(string message) : base(message) { }
        public IconTableException(string message, System.Exception inner) : base(message, inner) { }
        /// <summary>
        /// Used when deserializing; the base constructor restores the message and inner exception
        /// from the serialized data.
        /// </summary>
        protected IconTableException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
    #endregion
}
