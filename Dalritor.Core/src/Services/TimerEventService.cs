/*
 * Runs callbacks on System.Threading timers registered under a name. A lock guards the
 * name-to-timer dictionary, so starts and stops from different threads don't interleave.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;

#endregion

namespace Dalritor.Core.Services
{
    public class TimerEventService : ITimerEventService
    {
        private readonly object _lock = new object();
        private readonly IDictionary<string, Timer> _timers = new Dictionary<string, Timer>();

        public void StartWork(string actionName, TimerCallback callback, TimeSpan period)
        {
            // This overload always waits one second before the first callback.
            StartWork(actionName, callback, new TimeSpan(0, 0, 1), period);
        }

        public void StartWork(string actionName, TimerCallback callback, TimeSpan dueTime, TimeSpan period)
        {
            // The timer is created, and may start, before the name is checked; if the name is
            // taken, the new timer is disposed and the existing one keeps running.
            var timer = new Timer(callback, null, dueTime, period);
            lock (_lock)
            {
                if (!_timers.ContainsKey(actionName))
                {
                    _timers.Add(actionName, timer);
                }
                else
                {
                    timer.Dispose();
                }
            }
        }

        public void StopWork(string actionName)
        {
            lock (_lock)
            {
                if (!_timers.TryGetValue(actionName, out var t))
                {
                    return;
                }

                // An unknown name is ignored; a known one has its timer disposed and its name
                // freed for reuse.
                t.Dispose();
                _timers.Remove(actionName);
            }
        }
    }
}
