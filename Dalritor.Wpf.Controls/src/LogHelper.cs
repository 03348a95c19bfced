using System.Diagnostics;
using NLog;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Writes the start-up messages (written before the application's own logging is set up) to
    /// the NLog log.
    /// </summary>
    public static class LogHelper
    {
        private static readonly Logger Logger = LogManager.GetLogger(nameof(ApplicationStarter));

        /// <summary>
        /// Writes the message at the level of the entry type; flush writes it out at once.
        /// </summary>
        public static void WriteLogMessage(string message, EventLogEntryType entryType, bool flush)
        {
            Logger.Log(GetLevel(entryType), message);
            if (flush)
            {
                LogManager.Flush();
            }
        }

        private static LogLevel GetLevel(EventLogEntryType entryType)
        {
            switch (entryType)
            {
                case EventLogEntryType.Error:
                case EventLogEntryType.FailureAudit:
                    return LogLevel.Error;
                case EventLogEntryType.Warning:
                    return LogLevel.Warn;
                default:
                    return LogLevel.Info;
            }
        }
    }
}
