/*
 * Tracks resource values per detail and counter class during planning. Each resource getter takes
 * a date and returns a value, and its out parameter gives the date that value stops applying.
 * AddPlanProcessInformation records planned processes: PlanningHelper calls it for each candidate
 * a rule returns, and PlanProcessInformation calls it for each process it creates, main and inner.
 * The context is also ICloneable.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;
using System.Collections.Generic;

namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IResourceManagerContext : ICloneable
    {
        void AddPlanProcessInformation(ISingleProcessInformation planInformation);

        IEnumerable<ICounterClass> GetAllCounterClassesForDetail(IDetail detail);

        IValue GetAssignedResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate);

        IValue GetBeforeFirstRepairResource(DateTime date, ICounterClass counterClass, IDetail detail,
            out DateTime resourceEndDate);

        IValue GetBetweenRepairsResource(DateTime date, ICounterClass counterClass, IDetail detail,
            out DateTime resourceEndDate);

        IValue GetGuaranteeResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate);

        void SetZeroAssignedResource(IDetail planProcessDetail, DateTime planProcessDate);

        void AddProdlenie(IDetail detail,
            ICounterClass counterClass,
            ResourceKind vidResursa,
            DateTime date, IValue value);
        void CloseAllProlongation(ResourceKind resourceKind,
            IDetail detail, DateTime date);
    }
}
