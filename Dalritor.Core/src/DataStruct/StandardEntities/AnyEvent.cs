/*
 * Keeps an event's plan and actual dates consistent with their durations, and expands events that
 * refer to an entity into the occurrences that fall in a time window. When a property is set,
 * AfterSetPropertValue derives the dependent dates or durations. GetPropertiesUpdatedWith reports
 * the same dependencies by name so callers know what to refresh. The static helpers split a
 * recurring event, turn one recurrence date into a stored child event, and find events through any
 * AnyEvent property whose type matches the entity's type. GetEventOcurrencesForEntity combines
 * plain events, generated recurrence dates and stored children into one list of occurrences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.StandardEntities
{
	public class AnyEvent : BaseEntity
	{
		#region Type

		/// <summary>
		/// The model type name that GetReferenceProps uses to look up the AnyEvent hierarchy.
		/// </summary>
		public const string Type = "AnyEvent";

		#endregion

		#region Methods

		#region Override

		/// <summary>
		/// Runs after the base handling of each property set. When IsPlan is null, or the new value
		/// is null, no date or duration is derived. PlanStartDate/PlanFinishDate pair with
		/// Dliteljnostj_planovaya while IsPlan is true. StartDate/FinishDate pair with Duration
		/// while IsPlan is false.
		/// </summary>
		protected override void AfterSetPropertValue(IRuntimePropertyInfo propInfo, object value)
		{
			base.AfterSetPropertValue(propInfo, value);

			if (propInfo.Name == "IsPlan" && value != null)
			{
				// Switching to plan moves the actual dates into the plan dates, keeping an
				// existing plan date where the actual one is null, then clears the actual dates.
				// Switching back restores the actual dates from the plan dates wherever a plan
				// date exists.
				if ((bool)value)
				{
					PlanStartDate = StartDate ?? PlanStartDate;
					PlanFinishDate = FinishDate ?? PlanFinishDate;

					StartDate = null;
					FinishDate = null;

					// Refills Duration from the difference between two equal dates, so any actual
					// duration left over from before the switch is discarded.
					Duration.FillFromDifference(DateTime.Today, DateTime.Today);
				}
				else
				{
					StartDate = PlanStartDate ?? StartDate;
					FinishDate = PlanFinishDate ?? FinishDate;
				}
			}

			if (propInfo.Name == "PlanStartDate" && value != null)
			{
				// The finish is derived from the start only when a plan duration is already set;
				// for example, a start of 10:00 with 2 hours gives a PlanFinishDate of 12:00.
				if (IsPlan != null)
					if (IsPlan.Value && !Dliteljnostj_planovaya.Empty)
						SetValue(this.EntityType.GetProperty("PlanFinishDate"), (DateTime)value + Dliteljnostj_planovaya);
			}

			if (propInfo.Name == "StartDate" && value != null)
			{
				// Same derivation for actual dates, using Duration. It is skipped while Duration
				// is empty.
				if (IsPlan != null)
					if (!IsPlan.Value && !Duration.Empty)
						SetValue(this.EntityType.GetProperty("FinishDate"), (DateTime)value + Duration);
			}

			if (propInfo.Name == "PlanFinishDate" && value != null)
			{
				// Setting the finish works the other way: the plan duration is recomputed from the
				// existing start. For example, a start of 10:00 and a finish of 13:30 give 3 hours
				// 30 minutes. If there is no start, nothing changes.
				if (IsPlan != null)
					if (IsPlan.Value)
						if (PlanStartDate != null)
							Dliteljnostj_planovaya.FillFromDifference(PlanStartDate.Value, (DateTime)value);
			}

			if (propInfo.Name == "FinishDate" && value != null)
			{
				if (IsPlan != null)
					if (!IsPlan.Value)
						if (StartDate != null)
							Duration.FillFromDifference(StartDate.Value, (DateTime)value);
			}
		}

		/// <summary>
		/// Names the properties a caller should refresh after propInfoName changes, mirroring the
		/// rules in AfterSetPropertValue. The result depends on the current IsPlan value, so it
		/// must be asked for in the same state in which the set happens. Duration parts are named
		/// as "Duration.DaysNumber" and so on.
		/// </summary>
		public override IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName)
		{
			var result = base.GetPropertiesUpdatedWith(propInfoName).ToList();

			// Editing any part of the active duration moves the matching finish date, because
			// FinishDate or PlanFinishDate is start plus that duration.
			if (IsPlan != null)
				if (!IsPlan.Value)
				{
					if (propInfoName == "Duration.DaysNumber" ||
						propInfoName == "Duration.HoursNumber" ||
						propInfoName == "Duration.MinutesNumber" ||
						propInfoName == "Duration.MonthsNumber" ||
						propInfoName == "Duration.SecondsNumber" ||
						propInfoName == "Duration.YearsNumber")
					{
						result.Add("FinishDate");
					}
				}

			if (IsPlan != null)
				if (IsPlan.Value)
				{
					if (propInfoName == "Dliteljnostj_planovaya.DaysNumber" ||
						propInfoName == "Dliteljnostj_planovaya.HoursNumber" ||
						propInfoName == "Dliteljnostj_planovaya.MinutesNumber" ||
						propInfoName == "Dliteljnostj_planovaya.MonthsNumber" ||
						propInfoName == "Dliteljnostj_planovaya.SecondsNumber" ||
						propInfoName == "Dliteljnostj_planovaya.YearsNumber")
					{
						result.Add("PlanFinishDate");
					}
				}

			// Toggling IsPlan touches both date pairs and the actual duration.
			// Dliteljnostj_planovaya is listed because setting the plan finish recomputes it.
			if (propInfoName == "IsPlan")
			{
				result.Add("PlanStartDate");
				result.Add("PlanFinishDate");
				result.Add("StartDate");
				result.Add("FinishDate");
				result.Add("Dliteljnostj_planovaya");
				result.Add("Dliteljnostj_planovaya.DaysNumber");
				result.Add("Dliteljnostj_planovaya.HoursNumber");
				result.Add("Dliteljnostj_planovaya.MinutesNumber");
				result.Add("Dliteljnostj_planovaya.MonthsNumber");
				result.Add("Dliteljnostj_planovaya.SecondsNumber");
				result.Add("Dliteljnostj_planovaya.YearsNumber");
				result.Add("Duration");
				result.Add("Duration.DaysNumber");
				result.Add("Duration.HoursNumber");
				result.Add("Duration.MinutesNumber");
				result.Add("Duration.MonthsNumber");
				result.Add("Duration.SecondsNumber");
				result.Add("Duration.YearsNumber");
			}

			if (propInfoName == "PlanStartDate")
			{
				if (IsPlan != null)
					if (IsPlan.Value && !Dliteljnostj_planovaya.Empty)
					{
						result.Add("PlanFinishDate");
					}
			}

			if (propInfoName == "StartDate")
			{
				if (IsPlan != null)
					if (!IsPlan.Value && !Duration.Empty)
					{
						result.Add("FinishDate");
					}
			}

			if (propInfoName == "PlanFinishDate")
			{
				if (IsPlan != null)
					if (IsPlan.Value)
						if (PlanStartDate != null)
						{
							result.Add("Dliteljnostj_planovaya");
							result.Add("Dliteljnostj_planovaya.DaysNumber");
							result.Add("Dliteljnostj_planovaya.HoursNumber");
							result.Add("Dliteljnostj_planovaya.MinutesNumber");
							result.Add("Dliteljnostj_planovaya.MonthsNumber");
							result.Add("Dliteljnostj_planovaya.SecondsNumber");
							result.Add("Dliteljnostj_planovaya.YearsNumber");
						}
			}

			if (propInfoName == "FinishDate")
			{
				if (IsPlan != null)
					if (!IsPlan.Value)
						if (StartDate != null)
						{
							result.Add("Duration");
							result.Add("Duration.DaysNumber");
							result.Add("Duration.HoursNumber");
							result.Add("Duration.MinutesNumber");
							result.Add("Duration.MonthsNumber");
							result.Add("Duration.SecondsNumber");
							result.Add("Duration.YearsNumber");
						}
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Read-only alias for Nachalo_aktualjnoe. GetEventOcurrencesForEntity uses it as the begin
		/// time of stored events.
		/// </summary>
		public DateTime? EffectiveStartDate => Nachalo_aktualjnoe;

		public DateTime? EffectiveFinishDate => Okonchanie_aktualjnoe;

		/// <summary>
		/// Builds the second half of a split recurring event. The new event gets its own new
		/// Periodicity and Duration entities, filled by CopyFrom, so later edits to it do not touch
		/// the source's instances. Its recurrence then starts at dateTime. Use it together with
		/// UpdateFirstPartOfSplittedRepeatEvent on the source event.
		/// </summary>
		public static AnyEvent SplitRepeatEventFromDateTime(AnyEvent eventEntity, DateTime dateTime, IEntityManager entityManager)
		{
			var newItem = (AnyEvent)entityManager.CreateEntity(eventEntity.GetEntityType());
			newItem.CopyFrom(eventEntity, true);
			newItem.Periodicity = (RecurrenceEntity)entityManager.CreateEntity(eventEntity.Periodicity.GetEntityType());
			newItem.Periodicity.CopyFrom(eventEntity.Periodicity, true);
			newItem.Duration = (EventDurationEntity)entityManager.CreateEntity(eventEntity.Duration.GetEntityType());
			newItem.Duration.CopyFrom(eventEntity.Duration, true);

			newItem.Periodicity.StartDate = dateTime;

			return newItem;
		}

		public static void UpdateFirstPartOfSplittedRepeatEvent(AnyEvent eventEntity, DateTime fromDateTime)
		{
			// Ends the first half at one minute before midnight at the start of fromDateTime's
			// day. For example, a split at 14:30 ends the first part at 23:59 on the previous day.
			// The time of day of fromDateTime is ignored.
			eventEntity.Periodicity.EndDate = fromDateTime.Date.AddMinutes(-1);
		}

		/// <summary>
		/// Turns one recurrence date into a stored, non-repeating event. Periodicity is a fresh,
		/// uncopied entity holding only the start. Parent and ParentStartDate record which
		/// generated date this item replaces, and GetEventOcurrencesForEntity matches on them.
		/// </summary>
		public static AnyEvent CreateEventItemFromReccurence(AnyEvent rootEventEntity, DateTime itemDatetime, IEntityManager entityManager)
		{
			var newEventItem = (AnyEvent)entityManager.CreateEntity(rootEventEntity.EntityType);
			newEventItem.CopyFrom(rootEventEntity, true);
			newEventItem.Periodicity = entityManager.CreateEntity(rootEventEntity.Periodicity.EntityType) as RecurrenceEntity;
			newEventItem.Duration = (EventDurationEntity)entityManager.CreateEntity(rootEventEntity.Duration.GetEntityType());
			newEventItem.Duration.CopyFrom(rootEventEntity.Duration, true);
			newEventItem.Periodicity.StartDate = itemDatetime;
			newEventItem.StartDate = itemDatetime;
			newEventItem.PlanStartDate = itemDatetime;
			newEventItem.Parent = rootEventEntity;
			newEventItem.ParentStartDate = itemDatetime;
			newEventItem.IsRepeating = false;

			return newEventItem;
		}

		/// <summary>
		/// Collects the properties, across AnyEvent and every child type, through which an event
		/// can point at an entity of entityType. These are references to entityType or a type it
		/// inherits from, or arrays of such elements. Properties whose type is an additional entity
		/// type are left out.
		/// </summary>
		public static IEnumerable<IRuntimePropertyInfo> GetReferenceProps(EntityType entityType)
		{
			return
				from type in entityType.Model.GetEntityType(AnyEvent.Type).GetChildTypesAndSelf()
				from prop in type.GetProperties()
				where ((prop.PropertyType.IsReferenceType &&
						entityType.SelfOrInheritsFrom(prop.PropertyType)
						|| (ArrayHelper.IsArrayType(prop.PropertyType) &&
						    entityType.SelfOrInheritsFrom(prop.GetArrayElementType())))
				       && !prop.PropertyType.IsAdditionalEntityType())
				select prop;
		}

		/// <summary>
		/// Returns the events that refer to entity and have no Parent, which leaves out stored
		/// recurrence items. The query runs one lookup per reference property, and only when the
		/// sequence is enumerated. Passing entityPropertyInfos skips recomputing GetReferenceProps.
		/// </summary>
		public static IEnumerable<AnyEvent> GetRootEventsForEntity(
			IEntity entity,
			IEntityManager entityManager,
			IEnumerable<IRuntimePropertyInfo> entityPropertyInfos = null)
		{
			if (entityPropertyInfos == null)
				entityPropertyInfos = GetReferenceProps(entity.EntityType);

			return
				from prop in entityPropertyInfos
				from e in entityManager.GetEntities(
							prop.ReflectedType,
							Expression.And(
								Expression.Equal(
									Expression.EntityProperty(prop.Name),
									entity),
									Expression.IsNull(
										Expression.EntityProperty("Parent"))))
				select (AnyEvent)e;
		}

		/// <summary>
		/// Like GetRootEventsForEntity but without the Parent filter, so stored recurrence items
		/// that refer to the entity are included.
		/// </summary>
		private static IEnumerable<AnyEvent> GetAllEventsForEntity(IEntity entity, IEntityManager entityManager)
		{
			return
				from referenceProp in GetReferenceProps(entity.EntityType)
				from e in entityManager.GetEntities(referenceProp.ReflectedType, Expression.Equal(Expression.EntityProperty(referenceProp.Name), entity))
				select (AnyEvent)e;
		}

		private static IEnumerable<AnyEvent> GetChildEvents(IEnumerable<AnyEvent> parentEvents, IEntityManager entityManager)
		{
			// Only parents with IsRepeating true are searched for children. IsRepeating must not
			// be null here, because Nullable.Value throws on null.
			return
				from parent in parentEvents.Where(e => e.IsRepeating.Value)
				from child in entityManager.GetEntities(parent.EntityType, Expression.Equal(Expression.EntityProperty("Parent"), parent))
				select (AnyEvent)child;
		}

		/// <summary>
		/// An iterator: nothing is queried until enumeration starts, and then the event and child
		/// lists are loaded once. Results come in this order: plain events, then, for each
		/// repeating event, its generated dates followed by its stored children.
		/// </summary>
		public static IEnumerable<EventOccurenceInfo> GetEventOcurrencesForEntity(IEntity entity, IEntityManager entityManager, DateTime start, DateTime finish)
		{
			var relevantEntities = GetAllEventsForEntity(entity, entityManager).ToList();
			var childEvents = GetChildEvents(relevantEntities, entityManager).ToList();

			var nonRepeatingEvents =
				from e in relevantEntities
				where e.IsRepeating.Value == false &&
				(e.Parent == null ||!relevantEntities.Contains(e.Parent))
				select e;

			var reccurrenceEvents =
				from e in relevantEntities
				where e.IsRepeating.Value
				select e;

			foreach (var eventEntity in nonRepeatingEvents)
			{
				// An event with no Nachalo_aktualjnoe has no place in time and is skipped.
				if (eventEntity.EffectiveStartDate == null)
					continue;

				var nonRepeatedOccurence = new EventOccurenceInfo { EventEntity = eventEntity, BeginTime = eventEntity.EffectiveStartDate.GetValueOrDefault(), Duration = eventEntity.Duration };
				if (HasIntersection(nonRepeatedOccurence, start, finish))
					yield return nonRepeatedOccurence;
			}

			foreach (var eventEntity in reccurrenceEvents)
			{
				var children = childEvents.Where(e => eventEntity.Equals(e.Parent)).ToList();
				var duration = eventEntity.Duration;

				// The lower bound is moved back by the duration, so occurrences that start before
				// the window but still run into it are generated.
				foreach (var occurence in eventEntity.Periodicity.GetDatesWithin(start - duration, finish))
				{
					// A generated date is dropped when a stored child has the same
					// ParentStartDate. In that case the child replaces it.
					if (children.All(e => e.ParentStartDate != occurence))
					{
						var reccurranceItemInfo = new EventOccurenceInfo { EventEntity = eventEntity, BeginTime = occurence, Duration = duration };
						if(HasIntersection(reccurranceItemInfo, start, finish))
							yield return reccurranceItemInfo;
					}
				}

				foreach (var childEvent in children)
				{
					// A child with no Nachalo_aktualjnoe gets DateTime.MinValue as its begin time,
					// and HasIntersection then decides whether it is kept.
					var repeatedItemInfo = new EventOccurenceInfo { EventEntity = childEvent, BeginTime = childEvent.EffectiveStartDate.GetValueOrDefault(), Duration = childEvent.Duration };
					if (HasIntersection(repeatedItemInfo, start, finish))
						yield return repeatedItemInfo;
				}
			}
		}

		/// <summary>
		/// Closed-interval overlap, so touching endpoints count. For example, an event from 09:00
		/// lasting 1 hour intersects a window from 10:00 to 11:00, because 10:00 is not before
		/// 10:00.
		/// </summary>
		private static bool HasIntersection(EventOccurenceInfo occurenceInfo, DateTime start, DateTime finish)
		{
			return occurenceInfo.BeginTime <= finish && occurenceInfo.BeginTime + occurenceInfo.Duration >= start;
		}

		public AnyEvent(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{
		}

		/// <summary>
		/// These property descriptors are null until assigned inside the assembly. Every typed
		/// accessor below indexes by them, so they must be set before any accessor is used.
		/// </summary>
		public static IModelPropertyInfo PlanStartDatePropertyInfo { get; internal set; }

		public static IModelPropertyInfo PlanFinishDatePropertyInfo { get; internal set; }

		public static IModelPropertyInfo StartDatePropertyInfo { get; internal set; }

		public static IModelPropertyInfo FinishDatePropertyInfo { get; internal set; }

		public static IModelPropertyInfo DurationPropertyInfo { get; internal set; }

		public static IModelPropertyInfo IsRepeatingPropertyInfo { get; internal set; }

		public static IModelPropertyInfo IsPlanPropertyInfo { get; internal set; }

		public static IModelPropertyInfo IsCanceledPropertyInfo { get; internal set; }

		public static IModelPropertyInfo ParentPropertyInfo { get; internal set; }

		public static IModelPropertyInfo PeriodicityPropertyInfo { get; internal set; }

		public static IModelPropertyInfo ParentStartDatePropertyInfo { get; internal set; }

		public static IModelPropertyInfo Dliteljnostj_planovayaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Nachalo_aktualjnoePropertyInfo { get; internal set; }

		public static IModelPropertyInfo Okonchanie_aktualjnoePropertyInfo { get; internal set; }

		public DateTime? PlanStartDate
		{
			get
			{
				return (DateTime?) this[PlanStartDatePropertyInfo];
			}
			set
			{
				this[PlanStartDatePropertyInfo] = value;
			}
		}

		public DateTime? PlanFinishDate
		{
			get
			{
				return (DateTime?) this[PlanFinishDatePropertyInfo];
			}
			set
			{
				this[PlanFinishDatePropertyInfo] = value;
			}
		}

		public DateTime? StartDate
		{
			get
			{
				return (DateTime?) this[StartDatePropertyInfo];
			}
			set
			{
				this[StartDatePropertyInfo] = value;
			}
		}

		public DateTime? FinishDate
		{
			get
			{
				return (DateTime?) this[FinishDatePropertyInfo];
			}
			set
			{
				this[FinishDatePropertyInfo] = value;
			}
		}

		public EventDurationEntity Duration
		{
			get
			{
				return (EventDurationEntity) this[DurationPropertyInfo];
			}
			set
			{
				this[DurationPropertyInfo] = value;
			}
		}

		public bool? IsRepeating
		{
			get
			{
				return (bool?) this[IsRepeatingPropertyInfo];
			}
			set
			{
				this[IsRepeatingPropertyInfo] = value;
			}
		}

		public bool? IsPlan
		{
			get
			{
				return (bool?) this[IsPlanPropertyInfo];
			}
			set
			{
				this[IsPlanPropertyInfo] = value;
			}
		}

		public bool? IsCanceled
		{
			get
			{
				return (bool?) this[IsCanceledPropertyInfo];
			}
			set
			{
				this[IsCanceledPropertyInfo] = value;
			}
		}

		public AnyEvent Parent
		{
			get
			{
				return (AnyEvent) this[ParentPropertyInfo];
			}
			set
			{
				this[ParentPropertyInfo] = value;
			}
		}

		public RecurrenceEntity Periodicity
		{
			get
			{
				return (RecurrenceEntity) this[PeriodicityPropertyInfo];
			}
			set
			{
				this[PeriodicityPropertyInfo] = value;
			}
		}

		public DateTime? ParentStartDate
		{
			get
			{
				return (DateTime?) this[ParentStartDatePropertyInfo];
			}
			set
			{
				this[ParentStartDatePropertyInfo] = value;
			}
		}

		public EventDurationEntity Dliteljnostj_planovaya
		{
			get
			{
				return (EventDurationEntity) this[Dliteljnostj_planovayaPropertyInfo];
			}
			set
			{
				this[Dliteljnostj_planovayaPropertyInfo] = value;
			}
		}

		public DateTime? Nachalo_aktualjnoe
		{
			get
			{
				return (DateTime?) this[Nachalo_aktualjnoePropertyInfo];
			}
			set
			{
				this[Nachalo_aktualjnoePropertyInfo] = value;
			}
		}

		public DateTime? Okonchanie_aktualjnoe
		{
			get
			{
				return (DateTime?) this[Okonchanie_aktualjnoePropertyInfo];
			}
			set
			{
				this[Okonchanie_aktualjnoePropertyInfo] = value;
			}
		}

		#endregion




		#region PropertyName class

		/// <summary>
		/// String names matching the model properties. AfterSetPropertValue and
		/// GetPropertiesUpdatedWith compare against the same literals, so a rename must change both
		/// places.
		/// </summary>
		public class PropertyName
		{
			public const string PlanStartDate = "PlanStartDate";

			public const string PlanFinishDate = "PlanFinishDate";

			public const string StartDate = "StartDate";

			public const string FinishDate = "FinishDate";

			public const string Duration = "Duration";

			public const string IsRepeating = "IsRepeating";

			public const string IsPlan = "IsPlan";

			public const string IsCanceled = "IsCanceled";

			public const string Parent = "Parent";

			public const string Periodicity = "Periodicity";

			public const string ParentStartDate = "ParentStartDate";

			public const string Dliteljnostj_planovaya = "Dliteljnostj_planovaya";

			public const string Nachalo_aktualjnoe = "Nachalo_aktualjnoe";

			public const string Okonchanie_aktualjnoe = "Okonchanie_aktualjnoe";
		}

		#endregion

		/// <summary>
		/// One concrete occurrence in the window. For generated recurrence dates, EventEntity is
		/// the repeating root. For stored items, it is the child event itself.
		/// </summary>
		public class EventOccurenceInfo
		{
			public AnyEvent EventEntity;

			public DateTime BeginTime;

			public EventDurationEntity Duration;
		}
	}
}
