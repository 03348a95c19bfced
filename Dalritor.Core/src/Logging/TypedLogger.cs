using NLog;

namespace Dalritor.Core.Logging
{
    /// <summary>
    /// NLog logger named after the consuming type.
    /// </summary>
    public class TypedLogger<T> : ITypedLogger<T>
    {
        public TypedLogger()
        {
            Instance = LogManager.GetLogger(typeof(T).FullName);
        }

        public ILogger Instance { get; }
    }
}
