/*
 * Describes one planned point for a detail: its date, its counter class, and the planned discharge
 * value with its delta.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IDischargePointInformation
    {
        DateTime Date { get; set; }
        IValue PlanDischargeSne { get; set; }
        IValue PlanDischargeSneDelta { get; set; }
        ICounterClass CounterClass { get; set; }
        IDetail Detail { get; }
    }
}
