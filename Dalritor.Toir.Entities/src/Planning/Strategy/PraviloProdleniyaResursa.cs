/*
 * Implements a planning rule that, for one detail and the counter class in Vid_schetchika, finds
 * where the resource kind named by Vid_resursa is reached and plans a process there. It plans only
 * while that resource lies from Do_resursa minus Inkrement up to, but not including, Do_resursa.
 * GetNextPlanProcessInformation reads resources from the resource context and checks them against
 * the discharge in the plan context. It then advances a clone of that discharge until the resource
 * is reached or the end date or assigned resource stops it. Matches pairs a planned process with
 * an earlier one of this rule, and ModifyResources records a prolongation of Do_resursa.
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
	public class PraviloProdleniyaResursa : BazovayaStrategiyaPlanirovaniya
	{
		public const string Type = "Pravilo_prodleniya_resursa";

		public PraviloProdleniyaResursa(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

		#region Атрибуты

		public class PropertyName
			: BazovayaStrategiyaPlanirovaniya.PropertyName
		{
			public const string Inkrement = nameof(Inkrement);
			public const string Vid_resursa = nameof(Vid_resursa);
			public const string Vid_schetchika = nameof(Vid_schetchika);
			public const string Do_resursa = nameof(Do_resursa);
		}

		/// <summary>
		/// Assigned only within the assembly; the typed properties below read and write the entity
		/// through these keys, so they must be set before any property is used.
		/// </summary>
		public static IModelPropertyInfo InkrementPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Vid_resursaPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Vid_schetchikaPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Do_resursaPropertyInfo { get; internal set; }
		#endregion Атрибуты

		#region Реквизиты

		public decimal? Inkrement{
			get { return (decimal?)this[InkrementPropertyInfo]; }
			set { this[InkrementPropertyInfo] = value; }
		}
		public decimal Do_resursa{
			// Unlike Inkrement the stored value must be present, because unboxing a null object to
			// decimal throws.
			get { return (decimal)this[Do_resursaPropertyInfo]; }
			set { this[Do_resursaPropertyInfo] = value; }
		}

		public string Vid_resursa{
			get { return (string)this[Vid_resursaPropertyInfo]; }
			set { this[Vid_resursaPropertyInfo] = value; }
		}

		public SpravochnikVidovSchetchikov Vid_schetchika{
			get { return (SpravochnikVidovSchetchikov)this[Vid_schetchikaPropertyInfo]; }
			set { this[Vid_schetchikaPropertyInfo] = value; }
		}

		#endregion Реквизиты

		public override ISingleProcessInformation GetNextPlanProcessInformation(DateTime previosProcessDate,
			IPlanDischargeContext planDischargeContext, IDetail detail, DateTime endDate, IResourceManagerContext resourceContext, ILogger logger)
		{
			DateTime assignedResourceEndDate;
			ICounterClass counterClass = Vid_schetchika;
			// The out end date tells the loop below when this assigned resource must be read
			// again.
			var assignedResource = resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out assignedResourceEndDate);

			// A zero assigned resource means nothing is planned for this detail and counter.
			if (assignedResource != null && assignedResource.IsZero())
				return null;

			var vidResursa = Resurs.ConvertStringToResourceKind(Vid_resursa);

			CounterClassDischargeInfo prevIterationDischarge;
			// Without discharge data for this counter class on the previous date there is nothing
			// to plan from.
			if (!planDischargeContext.GetDischargeForDetailOnDate(detail, previosProcessDate).TryGetValue(counterClass, out prevIterationDischarge))
				return null;

			// An earlier process is treated as existing whenever the two totals differ; equal
			// totals mean none.
			var isPrevProcessExists = !(prevIterationDischarge.TotalPpr).Equals(prevIterationDischarge.TotalSne);

			DateTime resourceEndDate;
			IValue currentResource;
			switch (vidResursa)
			{
				case ResourceKind.BeforeFirstRepair:
					// BeforeFirstRepair only applies while no earlier process exists.
					if (!isPrevProcessExists)
						currentResource = resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail,
							out resourceEndDate);
					else
						return null;
					break;
				case ResourceKind.BetweenRepair:
					// With no earlier process the result is the before-first-repair resource, null
					// or not; the between-repairs resource is read only once an earlier process
					// exists.
					if (isPrevProcessExists || resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail, out resourceEndDate) == null)
					{
						if (isPrevProcessExists)
							currentResource = resourceContext.GetBetweenRepairsResource(previosProcessDate, counterClass, detail, out resourceEndDate);
						else
							currentResource = resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail, out resourceEndDate);
					}
					else
						currentResource = resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail, out resourceEndDate);
					break;
				case ResourceKind.Assigned:
					currentResource = resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out resourceEndDate);
					break;
				case ResourceKind.Guarantee:
					currentResource = resourceContext.GetGuaranteeResource(previosProcessDate, counterClass, detail, out resourceEndDate);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// Every later check skips a null resource, but a zero one stops planning.
			if (currentResource != null && currentResource.Equals(counterClass.ValueType.Zero))
				return null;

			var inc = ValueHelper.GetValue(Inkrement, counterClass);
			var doRes = ValueHelper.GetValue(Do_resursa, counterClass);

			// The resource must lie in the window from Do_resursa minus the increment up to
			// Do_resursa. For example, with Do_resursa 1000 and Inkrement 100, 950 passes while
			// 850 or 1000 return null.
			if (currentResource != null && (currentResource.CompareTo(doRes.Subtract(inc)) < 0 || currentResource.CompareTo(doRes) >= 0))
				return null;

			// A resource already below the discharge of its kind cannot be reached by advancing,
			// so this returns null whether or not the error is logged.
			if (currentResource != null && currentResource.CompareTo(prevIterationDischarge.GetDischarge(vidResursa)) < 0)
			{
				// Works on a clone so the check leaves the previous discharge unchanged.
				var testAfterApply = (CounterClassDischargeInfo)prevIterationDischarge.Clone();
				planDischargeContext.ApplyProcessesForDischarge(testAfterApply);

				if (currentResource.CompareTo(testAfterApply.GetDischarge(vidResursa)) < 0)
					logger.Error(
						$"Текущий ресурс {currentResource.StringPresentation} уже меньше, чем наработка {testAfterApply.GetDischarge(vidResursa).StringPresentation} для детали {detail.Name}. Планирование по этой детали и этому счетчику производиться не будет. ");
				return null;
			}

			// The predicate returns true while the clone has not yet reached the resource, and
			// false to stop. The lambda updates the captured locals, and the checks after the loop
			// read those updated values.
			var currentIteration = (CounterClassDischargeInfo)prevIterationDischarge.Clone();
			planDischargeContext.ModifyPlanDischargeOnDateUntilCondition(currentIteration, (info, date) =>
			{
				// Re-reads the assigned resource once the date passes the end of its current
				// period.
				if (date >= assignedResourceEndDate)
					assignedResource = resourceContext.GetAssignedResource(date, counterClass, detail, out assignedResourceEndDate);
				if (date >= resourceEndDate)
				{
					switch (vidResursa)
					{
						case ResourceKind.BeforeFirstRepair:
							currentResource = resourceContext.GetBeforeFirstRepairResource(date, counterClass, detail, out resourceEndDate);
							break;
						case ResourceKind.BetweenRepair:
							// Uses the isPrevProcessExists computed before the loop, so the choice
							// between the two resources follows the same rule as at the start.
							if (isPrevProcessExists || resourceContext.GetBeforeFirstRepairResource(date, counterClass, detail, out resourceEndDate) == null)
								currentResource = resourceContext.GetBetweenRepairsResource(date, counterClass, detail, out resourceEndDate);
							else
								currentResource = resourceContext.GetBeforeFirstRepairResource(date, counterClass, detail, out resourceEndDate);
							break;
						case ResourceKind.Assigned:
							currentResource = resourceContext.GetAssignedResource(date, counterClass, detail, out resourceEndDate);
							break;
						case ResourceKind.Guarantee:
							currentResource = resourceContext.GetGuaranteeResource(date, counterClass, detail, out resourceEndDate);
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
				}
				// Stopping past endDate leaves ok false unless the resource was already reached.
				if (date > endDate)
					return false;
				if (assignedResource != null && assignedResource.IsZero())
					return false;

				// Assigned is skipped here because its own current resource is already the assigned
				// resource.
				if (vidResursa != ResourceKind.Assigned && assignedResource != null && info.TotalSne.CompareTo(assignedResource) >= 0)
					return false;

				// With no resource to reach, advancing continues until the end date or assigned
				// resource stops it.
				if (currentResource == null)
					return true;

				switch (vidResursa)
				{
					case ResourceKind.BeforeFirstRepair:
						return info.TotalPpr.CompareTo(currentResource) < 0;
					case ResourceKind.BetweenRepair:
						return info.TotalPpr.CompareTo(currentResource) < 0;
					case ResourceKind.Assigned:
						return info.TotalSne.CompareTo(currentResource) < 0;
					case ResourceKind.Guarantee:
						return info.TotalGuarantee.CompareTo(currentResource) < 0;
					default:
						throw new ArgumentOutOfRangeException();
				}
			});

			// Reads the value left by the last refresh inside the loop.
			if (currentResource == null)
				return null;

			// True only if the clone's total of the chosen kind reached the resource, not when
			// another condition ended the loop.
			bool ok;
			switch (vidResursa)
			{
				case ResourceKind.BeforeFirstRepair:
					ok = currentIteration.TotalPpr.CompareTo(currentResource) >= 0;
					break;
				case ResourceKind.BetweenRepair:
					ok = currentIteration.TotalPpr.CompareTo(currentResource) >= 0;
					break;
				case ResourceKind.Assigned:
					ok = currentIteration.TotalSne.CompareTo(currentResource) >= 0;
					break;
				case ResourceKind.Guarantee:
					ok = currentIteration.TotalGuarantee.CompareTo(currentResource) >= 0;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			if (assignedResource != null && assignedResource.IsZero())
				return null;

			// Here only a TotalSne strictly above the assigned resource rejects the result, while
			// the loop already stops once it is equal.
			if (vidResursa != ResourceKind.Assigned && assignedResource != null && currentIteration.TotalSne.CompareTo(assignedResource) > 0)
				return null;

			if (ok)
				return new PlanProcessInformation
				{
					CounterClass = counterClass,
					Date = currentIteration.DateTime,
					PlanDischargeSne = currentIteration.TotalSne,
					PlanDischargeSneDelta = currentIteration.IncrementSne,
					MainInformation = new PlanProcessInnerInformation { Order = GetRuleOrder(), Rule = this, ToiRObject = detail, StandardProcess = StandardProcess },
				};

			return null;
		}

		public override int GetRuleOrder()
		{
			//Предполагается, что правила по детали в одном счетчике одного класса выполняются строго последорвательно
			//и не затрагивают друг друга. Резокльтирующий порядок для этих правил - один.  
			const int sortResourceSend = 100000;

			var firstPart = Resurs.ConvertStringToResourceKind(Vid_resursa) == ResourceKind.Assigned ? sortResourceSend : 1;
			// Assigned rules sort after all other kinds, and a larger Do_resursa gives a smaller
			// order. For example, Do_resursa 500 gives 100000 + 200 = 100200 for Assigned and 1 + 200
			// = 201 otherwise. A Do_resursa of zero makes the decimal division throw.
			return firstPart + Convert.ToInt32((decimal)sortResourceSend / Do_resursa);
		}

		public override ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext)
		{
			// Only processes produced by this same rule instance are matched.
			if (process.MainInformation.Rule != this)
				return null;
			// Own processes for the same detail; each branch picks at most one of them.
			var existRules = existingProcesses.Where(it => it.MainInformation.Rule == this && it.Detail == process.Detail).ToList();

			var resourceType = Resurs.ConvertStringToResourceKind(Vid_resursa);
			switch (resourceType)
			{
				case ResourceKind.Assigned:
					// For Assigned, any existing process of this rule for the detail is a match.
					return existRules.FirstOrDefault();

				case ResourceKind.BeforeFirstRepair:
					// The earliest PraviloPoMezhremontnomuResursu process for the detail bounds
					// the period before the first repair.
					var firstRepair = existingProcesses.Where(it => it.MainInformation.Rule is PraviloPoMezhremontnomuResursu && it.Detail == process.Detail)
										 .OrderBy(it => it.PlanDischargeSne).FirstOrDefault();

					if (firstRepair == null)
						return existRules.FirstOrDefault();

					// Picks the earliest own process whose SNE lies below that first repair.
					return existRules.Where(it => it.PlanDischargeSne.CompareTo(firstRepair.PlanDischargeSne) < 0)
									 .OrderBy(it => it.PlanDischargeSne).FirstOrDefault();

				case ResourceKind.BetweenRepair:
					// The latest PraviloPoMezhremontnomuResursu process below this process's SNE
					// marks the start of its period. For example, with those processes at 1000 and
					// 3000 and this process at 2500, the previous one is at 1000.
					var prevRepair = existingProcesses.Where(it => it.MainInformation.Rule is PraviloPoMezhremontnomuResursu && it.Detail == process.Detail
																		 && it.PlanDischargeSne.CompareTo(process.PlanDischargeSne) < 0)
													  .OrderByDescending(it => it.PlanDischargeSne).FirstOrDefault();

					if (prevRepair == null)
					{
						var firstRepair2 = existingProcesses.Where(it => it.MainInformation.Rule is PraviloPoMezhremontnomuResursu && it.Detail == process.Detail)
										 .OrderBy(it => it.PlanDischargeSne).FirstOrDefault();

						if (firstRepair2 == null)
							return existRules.FirstOrDefault();
						return existRules.Where(it => it.PlanDischargeSne.CompareTo(firstRepair2.PlanDischargeSne) < 0)
								  .OrderBy(it => it.PlanDischargeSne).FirstOrDefault();
					}

					// Picks the earliest own process after the previous repair.
					return existRules.Where(it => it.PlanDischargeSne.CompareTo(prevRepair.PlanDischargeSne) > 0)
									 .OrderBy(it => it.PlanDischargeSne).FirstOrDefault();

				// Guarantee and any other kind never match.
				default:
					return null;
			}
		}

		public override RulePriorityAndCompatibility Prioritet => RulePriorityAndCompatibility.Prolongation;

		public override void ModifyResources(IResourceManagerContext manager, ISingleProcessInformation planProcess)
		{
			// The value passed on is Do_resursa converted for the process's counter class, despite
			// the local's name.
			var inc = ValueHelper.GetValue(Do_resursa, planProcess.CounterClass);

			// Records the prolongation for the detail, counter class and resource kind at the
			// process date.
			manager.AddProdlenie(planProcess.Detail, planProcess.CounterClass, Resurs.ConvertStringToResourceKind(Vid_resursa), planProcess.Date, inc);
		}
	}
}
