/*
 * A single process point that also carries inner informations, each with its own object and rule.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IProcessInformation : ISingleProcessInformation, IDischargePointInformation
    {
        List<PlanProcessInnerInformation> InnerInformations { get; set; }
    }
}
