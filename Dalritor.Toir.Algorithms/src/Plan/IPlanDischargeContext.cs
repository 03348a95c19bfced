/*
 * Holds the planned discharge state for one planning object, which callers read with
 * GetDischargeForDetailOnDate and extend with AddPlanProcessInformation. PlanningHelper passes
 * false for canModifyDischargeFlow when it records candidates, while PlanProcessInformation passes
 * true when it creates processes.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Planning;

namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IPlanDischargeContext : ICloneable
    {
        IPlanningObject PlanningObject { get; }

        void ModifyPlanDischargeOnDateUntilCondition(CounterClassDischargeInfo dischargeInfo, Func<CounterClassDischargeInfo, DateTime, bool> condition);
        void AddPlanProcessInformation(ISingleProcessInformation newNextPlanInformation, bool canModifyDischargeFlow);
        DischargeInfo GetDischargeForDetailOnDate(IDetail detail, DateTime dischargeDate);
        IStation GetProcessExecutionPlace(DateTime date);
        void ApplyProcessesForDischarge(CounterClassDischargeInfo dischargeInfo);
    }
}
