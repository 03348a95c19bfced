/*
 * Feeds an interactive plan. From one Parameters2Model it returns process models and a dictionary
 * mapping each real object to its IPlanDischargeContext. Three parameterless sources supply
 * operation kinds, process stages and group names.
 */
using System.Collections.Generic;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.InteractivePlans
{
	public interface IInteractivePlan2Controller
	{
		IEnumerable<ProcessModel> GetOperationsSetsForPlan(Parameters2Model parameters);

		Dictionary<BaseRealToirObject, IPlanDischargeContext> GetDischargeContextDict(Parameters2Model parameters);

		IEnumerable<KlassifikatorKlassovNaborovRabot> GetKindsOfOperationsSource();

		IEnumerable<string> GetProcessStagesSource();
		
		IEnumerable<string> GetGroupsOfToirObjectsSource();
	}
}
