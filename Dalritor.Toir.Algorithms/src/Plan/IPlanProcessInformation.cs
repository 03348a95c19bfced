/*
 * Process information that can turn itself into process data through the discharge and resource
 * contexts.
 */
using System.Collections.Generic;
using NLog;

namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IPlanProcessInformation : IProcessInformation
    {
        IEnumerable<IProcessData> CreateNewProcesses(IPlanningObject planningObject, IPlanDischargeContext planDischarge, IResourceManagerContext resourceManager, ILogger logger);
    }
}
