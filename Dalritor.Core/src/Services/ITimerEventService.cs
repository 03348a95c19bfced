using System;
using System.Threading;

namespace Dalritor.Core.Services
{
	/// <summary>
	/// Интерфейс событий таймера
	/// </summary>
	public interface ITimerEventService
	{
		/// <summary>
		/// Starts a named recurring job that runs callback every period.
		/// </summary>
		void StartWork(string actionName, TimerCallback callback, TimeSpan period);
		/// <summary>
		/// dueTime is the delay before the first run; period is the interval between later runs.
		/// </summary>
		void StartWork(string actionName, TimerCallback callback, TimeSpan dueTime, TimeSpan period);
		/// <summary>
		/// Stops the job started under actionName.
		/// </summary>
		void StopWork(string actionName);
	} // interface ITimerEventService
} // namespace Dalritor.Core.Services
