/*
 * Schedules a process when a detail's accumulated total on the counter Vid_schetchika reaches
 * Znachenie_narabotki. Vid_narabotki picks the total that is compared: "ППР" uses TotalPpr and
 * "СНЭ" uses TotalSne. GetNextPlanProcessInformation first chooses a resource limit and rejects
 * details already beyond it or beyond the threshold. It then walks a cloned discharge forward
 * until the threshold, the horizon or a limit is hit, and returns a process only when the
 * threshold was reached within the limits. Matches pairs a process with an earlier one from this
 * rule for the same detail. Any other Vid_narabotki value makes planning throw, while Matches
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
	public class PraviloPoDostizheniyuNarabotki : BazovayaStrategiyaPlanirovaniya
	{
		public class PropertyName: BazovayaStrategiyaPlanirovaniya.PropertyName
		{
			public const string Vid_narabotki = "Vid_narabotki";
			public const string Znachenie_narabotki = "Znachenie_narabotki";
			public const string Vid_schetchika = "Vid_schetchika";
		}
		#region Property definitions
		public static IModelPropertyInfo Vid_narabotkiPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Znachenie_narabotkiPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Vid_schetchikaPropertyInfo { get; internal set; }
		
		#endregion Property definitions	
		
		#region Relative objects
		
		
		#endregion Relative objects	
		
		#region Custom propeties	
		public string Vid_narabotki {
			get {
				return (string) this[Vid_narabotkiPropertyInfo];
			}
			set {
				this[Vid_narabotkiPropertyInfo] = value;
			}
		}
		public decimal? Znachenie_narabotki {
			get {
				return (decimal?) this[Znachenie_narabotkiPropertyInfo];
			}
			set {
				this[Znachenie_narabotkiPropertyInfo] = value;
			}
		}
		public SpravochnikVidovSchetchikov Vid_schetchika {
			get {
				return (SpravochnikVidovSchetchikov) this[Vid_schetchikaPropertyInfo];
			}
			set {
				this[Vid_schetchikaPropertyInfo] = value;
			}
		}
        #endregion Custom propeties

		public PraviloPoDostizheniyuNarabotki (EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager) {}

        public const string Type = "Pravilo_po_dostizheniyu_narabotki";

		public override ISingleProcessInformation
			GetNextPlanProcessInformation(
				DateTime previosProcessDate,
				IPlanDischargeContext planDischargeContext,
				IDetail detail,
				DateTime endDate,
				IResourceManagerContext resourceContext,
				ILogger logger)
		{
			DateTime assignedResourceEndDate;
			DateTime resourceEndDate;
			IValue currentResource;
			// The configured counter kind is used directly as the counter class; there is no
			// lookup by detail here.
			var counterClass = Vid_schetchika;
			
			// assignedResourceEndDate marks when this assigned resource must be re-read during the
			// walk below.
			var assignedResource = resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out assignedResourceEndDate);
			if (assignedResource != null && assignedResource.IsZero())
				return null;

			var detailDischarge = planDischargeContext.GetDischargeForDetailOnDate(detail, previosProcessDate);
			CounterClassDischargeInfo currentInDischarge;
			if (!detailDischarge.TryGetValue(counterClass, out currentInDischarge))
				return null;

			// Проверяю, выполнялся ли уже какой-нибудь процесс у детали
			var isPrevProcessExists = 
				!currentInDischarge.TotalPpr.Equals(currentInDischarge.TotalSne);
			
			switch (Vid_narabotki)
			{
				case "ППР":
					// If a process has already run, or no before-first-repair resource exists, the
					// between-repairs resource is the limit; otherwise the before-first-repair
					// resource is used. Either call sets resourceEndDate for later refreshes.
					if (isPrevProcessExists ||
					    resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail,
						    out resourceEndDate) == null)
					{
						currentResource =
							resourceContext.GetBetweenRepairsResource(previosProcessDate, counterClass, detail,
								out resourceEndDate);
					}
					else
					{
						currentResource =
							resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail, out resourceEndDate);
					}

					// A total already above the limit is re-checked on a clone after the context
					// applies its processes. Only if it is still above does the rule log and stop
					// for this detail and counter.
					if (currentResource != null && currentResource.CompareTo(currentInDischarge.TotalPpr) < 0)
					{
						var modifiedInDischarge = (CounterClassDischargeInfo) currentInDischarge.Clone();
						planDischargeContext.ApplyProcessesForDischarge(modifiedInDischarge);
						if (currentResource.CompareTo(modifiedInDischarge.TotalPpr) < 0)
						{
							logger.Error($"Текущий ресурс {currentResource.StringPresentation} уже меньше, чем наработка ППР {modifiedInDischarge.TotalPpr.StringPresentation} для детали {detail.Name}. Планирование по этой детали и этому счетчику производиться не будет. ");
							return null;
						}
					}
	
	
					// A total already past the threshold means nothing to plan; a total exactly at
					// it still goes on to the walk.
					if (currentInDischarge.TotalPpr.CompareTo(Znachenie_narabotki.GetValue(counterClass)) > 0)
						return null;
					break;
				case "СНЭ":
					currentResource =
						resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out resourceEndDate);

					if (currentResource != null && currentResource.CompareTo(currentInDischarge.TotalSne) < 0)
					{
						var modifiedInDischarge = (CounterClassDischargeInfo) currentInDischarge.Clone();
						planDischargeContext.ApplyProcessesForDischarge(modifiedInDischarge);
						if (currentResource.CompareTo(modifiedInDischarge.TotalSne) < 0)
						{
							logger.Error($"Текущий ресурс {currentResource.StringPresentation} уже меньше, чем наработка СНЭ {modifiedInDischarge.TotalSne.StringPresentation} для детали {detail.Name}. Планирование по этой детали и этому счетчику производиться не будет. ");
							return null;
						}
					}

					if (currentInDischarge.TotalSne.CompareTo(Znachenie_narabotki.GetValue(counterClass)) > 0)
						return null;
					break;
				default:
					// Only the two known kinds are handled; any other value throws here and in
					// every later switch.
					throw new ArgumentOutOfRangeException();
			}

			// A zero resource limit blocks planning just as a zero assigned resource does.
			if (currentResource != null && currentResource.Equals(counterClass.ValueType.Zero))
				return null;

			var modifiedCurrentInDischarge = (CounterClassDischargeInfo) currentInDischarge.Clone();
			
			// The condition captures and reassigns assignedResource, assignedResourceEndDate,
			// currentResource and resourceEndDate, so the checks after the walk see the values
			// from its last step. Returning true advances the record; false stops it.
			planDischargeContext.ModifyPlanDischargeOnDateUntilCondition(
				modifiedCurrentInDischarge,
				(info, date) =>
				{
					// Re-reads the assigned resource whenever the walked date reaches the end of
					// its validity.
					if (date >= assignedResourceEndDate)
						assignedResource = resourceContext.GetAssignedResource(
							date, counterClass, detail, out assignedResourceEndDate);
	
					// Re-reads the limit of the selected kind once the walked date reaches its end
					// date, using the same choice as before the walk.
					if (date >= resourceEndDate)
					{
						switch (Vid_narabotki)
						{
							case "ППР":
								if (isPrevProcessExists ||
								    resourceContext.GetBeforeFirstRepairResource(date, counterClass, detail,
									    out resourceEndDate) == null)
								{
									currentResource =
										resourceContext.GetBetweenRepairsResource(date, counterClass, detail,
											out resourceEndDate);
								}
								else
								{
									currentResource =
										resourceContext.GetBeforeFirstRepairResource(date, counterClass, detail, out resourceEndDate);
								}

								break;
							case "СНЭ":
								currentResource =
									resourceContext.GetAssignedResource(date, counterClass, detail, out resourceEndDate);
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}
					}
	
					if (date > endDate)
						return false;
	
					// The walk stops on a zero assigned resource or once TotalSne reaches the
					// assigned resource.
					if (assignedResource != null && assignedResource.IsZero())
						return false;
					if (assignedResource != null && info.TotalSne.CompareTo(assignedResource) >= 0)
						return false;
					// It also stops when the selected total reaches the current resource limit.
					if (currentResource != null)
					{
						switch (Vid_narabotki)
						{
							case "ППР":
								if (info.TotalPpr.CompareTo(currentResource) >= 0)
									return false;
								break;
							case "СНЭ":
								if (info.TotalSne.CompareTo(currentResource) >= 0)
									return false;
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}
					}
                    
					// Keeps advancing only while the selected total is still below the threshold.
					switch (Vid_narabotki)
					{
						case "ППР":
							return info.TotalPpr.CompareTo(Znachenie_narabotki.GetValue(counterClass)) < 0;
						case "СНЭ":
							return info.TotalSne.CompareTo(Znachenie_narabotki.GetValue(counterClass)) < 0;
						default:
							throw new ArgumentOutOfRangeException();
					}
				});

			// If the walk stopped on the resource limit, no process is planned.
			if (currentResource != null)
			{
				switch (Vid_narabotki)
				{
					case "ППР":
						if (modifiedCurrentInDischarge.TotalPpr.CompareTo(currentResource) >= 0)
							return null;
						break;
					case "СНЭ":
						if (modifiedCurrentInDischarge.TotalSne.CompareTo(currentResource) >= 0)
							return null;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
			
			// True only when the walk actually reached the threshold rather than stopping at the
			// horizon.
			bool valueExceed;
			switch (Vid_narabotki)
			{
				case "ППР":
					valueExceed = modifiedCurrentInDischarge.TotalPpr.CompareTo(Znachenie_narabotki.GetValue(counterClass)) >= 0;
					break;
				case "СНЭ":
					valueExceed = modifiedCurrentInDischarge.TotalSne.CompareTo(Znachenie_narabotki.GetValue(counterClass)) >= 0;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			
			if (assignedResource != null && assignedResource.IsZero())
				return null;
			
			// This check uses a strictly greater comparison, unlike the walk's >=. With an
			// assigned resource of 1000 and TotalSne of exactly 1000, the result still passes.
			if (assignedResource != null && modifiedCurrentInDischarge.TotalSne.CompareTo(assignedResource) > 0)
				return null;
			if (valueExceed)
			{
				var result = new PlanProcessInformation();
				result.CounterClass = counterClass;
				// The process is dated where the walk stopped, and it carries that point's
				// TotalSne and IncrementSne.
				result.Date = modifiedCurrentInDischarge.DateTime;
				result.PlanDischargeSne = modifiedCurrentInDischarge.TotalSne;
				result.PlanDischargeSneDelta = modifiedCurrentInDischarge.IncrementSne;
				
				result.MainInformation = new PlanProcessInnerInformation
				{
					Order = GetRuleOrder(),
					Rule = this,
					ToiRObject = detail,
					StandardProcess = StandardProcess,
				};

				return result;
			}

			return null;
		}

		public override int GetRuleOrder()
		{
			return 1;
		}

		public override ISingleProcessInformation Matches(
			ISingleProcessInformation process,
			IEnumerable<ISingleProcessInformation> existingProcesses,
			IResourceManagerContext resourceContext)
		{
			// Only processes created by this rule instance, compared by reference, are matched.
			if (!ReferenceEquals(process.MainInformation.Rule, this))
				return null;

			var processRuleProcesses = existingProcesses
				.Where(
					it => 
						ReferenceEquals(it.MainInformation.Rule, this)
						&& ReferenceEquals(it.Detail, process.Detail))
				.ToList();
			
			switch (Vid_narabotki)
			{
				
				case "ППР":
					// For "ППР", ind counts the PraviloPoMezhremontnomuResursu processes on this
					// detail whose TotalSne is below the given process's. If ind is 2, the second
					// such process, in list order, is the boundary, and the third of this rule's
					// later processes, ordered by SNE, is returned.
					var processRuleProcessesForDetail = existingProcesses
						.Where(
							it => 
								it.MainInformation.Rule is PraviloPoMezhremontnomuResursu
								&& ReferenceEquals(it.Detail, process.Detail))
						.ToList();
	
					var ind = processRuleProcessesForDetail.Count(it => it.PlanDischargeSne.CompareTo(process.PlanDischargeSne) < 0);
					// With no earlier process from that rule, the earliest of this rule's own
					// processes by SNE is returned.
					if (ind == 0)
					{
						return processRuleProcesses.OrderBy(it => it.PlanDischargeSne).FirstOrDefault();
					}
	
					var prevProcess = processRuleProcessesForDetail[ind-1];
					return processRuleProcesses
						.Where(it => it.PlanDischargeSne.CompareTo(prevProcess.PlanDischargeSne) > 0)
						.OrderBy(it => it.PlanDischargeSne)
						.Skip(ind)
						.FirstOrDefault();
				case "СНЭ":
					// For "СНЭ", the first process from this rule for the detail is returned,
					// whatever its date or SNE.
					return processRuleProcesses.FirstOrDefault();
				default:
					return null;
			}
		}

		public override RulePriorityAndCompatibility Prioritet
		{
			get
			{
				return RulePriorityAndCompatibility.OneTime;
			}
		}
	}
}
