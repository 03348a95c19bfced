using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// ПСР
    /// </summary>
    public interface IPlannedDailyWorkTime
    {
        /// <summary>
        /// A norm keyed by station, standard detail, counter class and day.
        /// </summary>
        IStation StationingPlace { get; }

        /// <summary>
        /// Type of detail the norm applies to.
        /// </summary>
        IStandardDetail StandardDetail { get; }

        /// <summary>
        /// Counter whose units the value uses.
        /// </summary>
        ICounterClass CounterClass { get; }

        /// <summary>
        /// День
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// Продолжительность в деньках
        /// </summary>
        IValue Value { get; }
    }

}
