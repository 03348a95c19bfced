using System;

namespace Dalritor.Core.Restriction
{
    /// <summary>
    /// Ограничения работы (лицензии) не выполнены
    /// </summary>
    [Serializable]
    public class RestrictionsException : Exception
    {
        public RestrictionsException(string message)
            : base(message)
        {
        }
    }
}
