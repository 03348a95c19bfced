using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Thrown to stop saving an entity with a message for the user; the client shows the message
    /// and the entity stays unsaved.
    /// </summary>
    [Serializable]
    public class CancelSaveEntityException : Exception
    {
        public CancelSaveEntityException(string message)
            : base(message)
        {
        }
    }
}
