/*
 * Exposes an NLog ILogger; T appears in no member and only tells the interface types apart.
 */
using NLog;

namespace Dalritor.Core.Logging
{
    public interface ITypedLogger<out T>
    {
        ILogger Instance { get; }
    }
}
