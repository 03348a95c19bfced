/*
 * One inner process bundled with a main one: its object, rule, standard process, planned discharge
 * and counter class. OriginalProcess is what gets registered with the contexts once the process is
 * created.
 */
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    public class PlanProcessInnerInformation
    {
        public int Order { get; set; }
        public IPlanningStrategy Rule { get; set; }
        public IDetail ToiRObject { get; set; }
        public IStandardProcessData StandardProcess { get; set; }
        public IValue PlanDischargeSne { get; set; }
        public ICounterClass CounterClass { get; set; }

        public ISingleProcessInformation OriginalProcess { get; set; }

        public PlanProcessInnerInformation()
        {
        }
    }
}
