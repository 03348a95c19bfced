/*
 * Adapter that presents one IDetail as both an IFinancialTarget and an IToirStructure. Only Target
 * is set by the constructor; Details and Root stay null until assigned. IsAircraft reads through
 * Target, so a null target makes it throw.
 */
using System.Collections.Generic;
using Dalritor.Toir.Algorithms.Financials;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Financials
{
    public class ToirFinancialTarget : IFinancialTarget, IToirStructure
    {
        public ToirFinancialTarget(IDetail target)
        {
            Target = target;
        }

        public List<IDetail> Details { get; set; }
        public IDetail Root { get; set; }
        public IDetail Target { get; set; }
        public bool IsAircraft => Target.IsAircraft;
    }
}
