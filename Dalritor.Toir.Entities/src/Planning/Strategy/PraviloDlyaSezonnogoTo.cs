/*
 * Schedules a calendar-driven recurring process for a detail, starting at Data, repeating every
 * Periodichnostj and optionally stopping at Data_okonchaniya. GetNextPlanProcessInformation uses
 * the detail's first calendar counter class and steps the occurrence date forward from Data until
 * it is no earlier than previosProcessDate. It then hands a cloned discharge record to the plan
 * discharge context, which advances it until its date equals that occurrence, and the reached date
 * becomes the result. Matches pairs a process from this rule with an existing one for the same
 * detail and date, and GetRuleOrder is derived from the period length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.DataStruct.Durations;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
	public class PraviloDlyaSezonnogoTo : BazovayaStrategiyaPlanirovaniya
	{
		public class PropertyName: BazovayaStrategiyaPlanirovaniya.PropertyName
		{
			public const string Data = "Data";
			public const string Data_okonchaniya = "Data_okonchaniya";
			public const string Periodichnostj = "Periodichnostj";
		}
		#region Property definitions
		public static IModelPropertyInfo DataPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Data_okonchaniyaPropertyInfo { get; internal set; }
		public static IModelPropertyInfo PeriodichnostjPropertyInfo { get; internal set; }
		
		#endregion Property definitions	
		
		#region Relative objects
		
		
		#endregion Relative objects	
		
		#region Custom propeties	
		/// <summary>
		/// Дата начала работы правила
		/// </summary>
		public DateTime Data {
			get {
				return (DateTime) this[DataPropertyInfo];
			}
			set {
				this[DataPropertyInfo] = value;
			}
		}
		/// <summary>
		/// Дата окончания работы правила, необязательное
		/// </summary>
		public DateTime? Data_okonchaniya {
			get {
				return (DateTime?) this[Data_okonchaniyaPropertyInfo];
			}
			set {
				this[Data_okonchaniyaPropertyInfo] = value;
			}
		}
		/// <summary>
		/// Периодичность планирования
		/// </summary>
		public YearsDuration Periodichnostj {
			get {
				return (YearsDuration) this[PeriodichnostjPropertyInfo];
			}
			set {
				this[PeriodichnostjPropertyInfo] = value;
			}
		}
        #endregion Custom propeties

		public PraviloDlyaSezonnogoTo (EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager) {}

		public const string Type = "Pravilo_dlya_sezonnogo_TO";

		public override ISingleProcessInformation
			GetNextPlanProcessInformation(
				DateTime previosProcessDate,
				IPlanDischargeContext planDischargeContext,
				IDetail detail,
				DateTime endDate,
				IResourceManagerContext resourceContext,
				ILogger logger)
		{
			// Only calendar counter classes qualify, and the first one returned is used; a detail
			// without one gets no seasonal plan.
			var counterClass = resourceContext.GetAllCounterClassesForDetail(detail)
				.FirstOrDefault(cc => cc.IsCalendar);
			if (counterClass == null)
				return null;

			DateTime assignedResourceEndDate;
			var assignedResource = resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out assignedResourceEndDate);
			// A null assigned resource means there is no limit; only an explicitly zero resource
			// blocks planning.
			if (assignedResource != null && assignedResource.IsZero())
				return null;

			var startProcessesDate = Data;

			// If the rule starts after the planning horizon endDate, nothing is planned.
			if (startProcessesDate > endDate)
				return null;

			// Once the previous process is on or after the end date, no further occurrence can
			// follow.
			if (Data_okonchaniya != null && previosProcessDate >= Data_okonchaniya.Value) return null;

			// Steps whole periods from Data until reaching previosProcessDate. For example, if
			// Data is 10 days before previosProcessDate and the period is 7 days, two steps land 4
			// days after it. A date equal to previosProcessDate stops the loop and is kept. Days
			// are added before months and years, and AddMonths clamps to the month's last day.
			while (startProcessesDate < previosProcessDate)
			{
				startProcessesDate = startProcessesDate
					.AddDays(Periodichnostj.Days)
					.AddMonths(Periodichnostj.Months)
					.AddYears(Periodichnostj.Years);

				if (Data_okonchaniya != null)
				{
					// Only an occurrence strictly after the end date ends the rule; one falling
					// exactly on it is still planned.
					if (startProcessesDate > Data_okonchaniya.Value)
						return null;
				}
			}

			var detailDischarge = planDischargeContext.GetDischargeForDetailOnDate(detail, previosProcessDate);
			CounterClassDischargeInfo currentInDischarge;
			// If the discharge has no entry for the chosen counter class, no process can be dated.
			if (!detailDischarge.TryGetValue(counterClass, out currentInDischarge))
				return null;

			// The context modifies the record it is given, so a clone keeps the stored discharge
			// for previosProcessDate unchanged.
			var modifiedCurrentInDischarge = (CounterClassDischargeInfo) currentInDischarge.Clone();
			
			planDischargeContext.ModifyPlanDischargeOnDateUntilCondition(
				modifiedCurrentInDischarge,
				(info, date) =>
				{
					// Returning false stops the walk on the exact occurrence date; true keeps
					// advancing.
					if (startProcessesDate == date)
						return false;

					return true;
				});

			// A result dated before previosProcessDate is rejected.
			if (modifiedCurrentInDischarge.DateTime >= previosProcessDate)
			{
				var result = new PlanProcessInformation();
				result.CounterClass = counterClass;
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

		/// <summary>
		/// The period is turned into a decimal by YearsDurationValue, and Convert.ToInt32 rounds it
		/// to the nearest integer, with ties going to the even value.
		/// </summary>
		public override int GetRuleOrder()
		{
			return System.Convert.ToInt32(
				new YearsDurationValue(Periodichnostj)
					.ValueToDecimal()
					.Value);
		}

		public override ISingleProcessInformation Matches(
			ISingleProcessInformation process,
			IEnumerable<ISingleProcessInformation> existingProcesses,
			IResourceManagerContext resourceContext)
		{
			// Rule identity is by reference, so only processes created by this very rule instance
			// are matched.
			if (!ReferenceEquals(process.MainInformation.Rule, this))
				return null;

			// Returns the first existing process from this rule for the same detail on exactly the
			// same date, or null.
			return existingProcesses
				.Where(
					it => 
						ReferenceEquals(it.MainInformation.Rule, this) &&
						ReferenceEquals(it.Detail, process.Detail))
				.ToList()
				.Where(it => it.Date == process.Date)
				.FirstOrDefault();
		}

		public override RulePriorityAndCompatibility Prioritet
		{
			get
			{
				return RulePriorityAndCompatibility.Maintenance;
			}
		}
	}
}
