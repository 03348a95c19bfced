/*
 * Carries one log message and its NLog level to event subscribers; both are fixed at construction.
 */
using System;
using NLog;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Запись журнала для подписчиков <see cref="ILogSource"/>
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(string logMessage, LogLevel logLevel)
        {
            LogMessage = logMessage;
            LogLevel = logLevel;
        }

        public string LogMessage { get; }

        public LogLevel LogLevel { get; }
    }
}
