/*
 * Turns a found process point into process data. CreateNewProcesses first builds the main process
 * through MainInformation's rule. It then builds one child process per inner information, with the
 * main process as parent. Each process is registered with the discharge and resource contexts
 * right after it is made, before the next discharge lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Algorithms.Plan
{
    public class PlanProcessInformation : ProcessInformation, IPlanProcessInformation
    {
        public PlanProcessInformation(IProcessData mainProcess, List<IProcessData> childProcesses) : base(mainProcess, childProcesses)
        {
        }

        public PlanProcessInformation()
        {
        }

        public IEnumerable<IProcessData> CreateNewProcesses(
            IPlanningObject planningObject, 
            IPlanDischargeContext planDischarge,
            IResourceManagerContext resourceManager,
            NLog.ILogger logger)
        {
            var toReturn = new List<IProcessData>();
            var discharge = planDischarge.GetDischargeForDetailOnDate(MainInformation.ToiRObject, Date);
            var mainProcess = MainInformation.Rule
                .CreateProcess(MainInformation.ToiRObject, PlanDischargeSne, null, CounterClass, Date, planningObject, discharge, resourceManager, planDischarge, logger);
            toReturn.Add(mainProcess);
            // Passes true for canModifyDischargeFlow, whereas PlanningHelper passes false when it
            // only records candidates.
            planDischarge.AddPlanProcessInformation(this, true);
            resourceManager.AddPlanProcessInformation(this);
            foreach (var inner in InnerInformations)
            {
                discharge = planDischarge.GetDischargeForDetailOnDate(inner.ToiRObject, Date);
                toReturn.Add(inner.Rule.CreateProcess(inner.ToiRObject, inner.PlanDischargeSne, mainProcess, inner.CounterClass, Date, planningObject, discharge, resourceManager, planDischarge, logger));
                // Inner processes are registered through their OriginalProcess, not through this
                // object.
                planDischarge.AddPlanProcessInformation(inner.OriginalProcess, true);
                resourceManager.AddPlanProcessInformation(inner.OriginalProcess);
            }
            // When inner processes exist, the main process ends at the latest finish of all of
            // them. For example, main ending on day 5 and an inner ending on day 8 gives day 8;
            // null finish dates are skipped by Max.
            if (toReturn.Count > 1)
            {
                mainProcess.PlanFinishDate = toReturn.Max(it => it.PlanFinishDate);
            }
            return toReturn;
        }
    }
}
