using System;
using Dalritor.Core.Common.Interfaces;
using NLog;
using NLog.Targets;

namespace Dalritor.Core.Logging
{
    /// <summary>
    /// NLog target that hands every written entry to the LogReceived listeners.
    /// </summary>
    [Target("Dalritor")]
    public class DalritorLogTarget : TargetWithLayout, ILogSource
    {
        public event EventHandler<LogEventArgs> LogReceived;

        protected override void Write(LogEventInfo logEvent)
        {
            LogReceived?.Invoke(this, new LogEventArgs(Layout.Render(logEvent), logEvent.Level));
        }
    }
}
