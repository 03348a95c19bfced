/*
 * A process point with its main information and a priority taken from the
 * RulePriorityAndCompatibility flags.
 */
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    public interface ISingleProcessInformation : IDischargePointInformation
    {
        PlanProcessInnerInformation MainInformation { get; set; }
        RulePriorityAndCompatibility Priority { get;  }
    }
}
