/*
 * Planned work for one detail and counter class on a single day. It is the per-detail counterpart
 * of IPlannedDailyWorkTime, which is keyed by station and standard detail instead.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Planning
{
    public interface IIndividualPlannedDailyWorkTime
    {
        IDetail Detail { get; }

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
