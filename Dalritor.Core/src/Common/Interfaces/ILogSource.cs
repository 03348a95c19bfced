/*
 * Publishes log entries to subscribers through the LogReceived event.
 */
using System;

namespace Dalritor.Core.Common.Interfaces
{
    public interface ILogSource
    {
        event EventHandler<LogEventArgs> LogReceived;
    }
}
