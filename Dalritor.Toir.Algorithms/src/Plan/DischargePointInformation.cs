/*
 * Holds a plan discharge point for one detail: its date, SNE value and delta, and counter class,
 * with the detail fixed at construction.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    public class DischargePointInformation : IDischargePointInformation
    {
        public DischargePointInformation(IDetail detail)
        {
            Detail = detail;
        }

        public DateTime Date { get; set; }
        public IValue PlanDischargeSne { get; set; }
        public IValue PlanDischargeSneDelta { get; set; }
        public ICounterClass CounterClass { get; set; }
        public IDetail Detail { get; }
    }
}
