/*
 * Holds a duration as six separate nullable counts, from years down to seconds, stored in entity
 * properties. It can add or subtract that duration to a DateTime one unit at a time. It compares
 * durations unit by unit and can split the span between two dates into those units. When any unit
 * changes and the owner is an AnyEvent, it recomputes the owner's finish date: the planned one
 * when the event is a plan with a planned start, otherwise the actual one.
 */
using System;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    /// <summary>
    /// Длительность мероприятия
    /// </summary>
    public class EventDurationEntity : RootAdditional, IDuration, IComparable<EventDurationEntity>
    {
        /// <summary>
        /// Entity type name for durations.
        /// </summary>
        public const string Type = "EventDuration";

        protected override void AfterSetPropertValue(IRuntimePropertyInfo propInfo, object value)
        {
            // Runs the base handling first, so the new value is already stored when the owner's
            // finish date is recomputed from this duration below.
            base.AfterSetPropertValue(propInfo, value);

            // Only an AnyEvent owner has its dates kept in step; any other owner, or none, leaves
            // nothing to do.
            var owner = Owner as AnyEvent;

            if (owner == null)
                return;

            // Only the six unit properties trigger a recompute; other properties inherited from
            // the base entity do not.
            if (propInfo.Name == PropertyName.YearsNumber || propInfo.Name == PropertyName.MonthsNumber || propInfo.Name == PropertyName.DaysNumber || propInfo.Name == PropertyName.HoursNumber || propInfo.Name == PropertyName.MinutesNumber || propInfo.Name == PropertyName.SecondsNumber)
            {
                // The plan branch needs both IsPlan true and a PlanStartDate. If IsPlan is true
                // but PlanStartDate is null, control falls to the actual StartDate instead. If
                // neither start is set, no finish date is written.
                if (owner.IsPlan.HasValue && owner.IsPlan.Value && owner.PlanStartDate.HasValue)
                    owner.SetValue(owner.EntityType.GetProperty("PlanFinishDate"), owner.PlanStartDate.Value + this);
                else if (owner.StartDate.HasValue)
                    owner.SetValue(owner.EntityType.GetProperty("FinishDate"), owner.StartDate.Value + this);
            }
        }

        /// <summary>
        /// Splits the span from start to finish into whole units greedily, largest first. Each loop
        /// advances current by one unit while that still stays at or before finish, and any
        /// sub-second rest is dropped. Example: start 2020-01-01 10:00, finish 2021-03-03 12:30:15
        /// gives 1 year (to 2021-01-01), 2 months (to 03-01), 2 days (to 03-03 10:00), 2 hours, 30
        /// minutes and 15 seconds. If finish is before start, every unit is 0.
        /// </summary>
        public void FillFromDifference(DateTime start, DateTime finish, bool notifyProperties = true)
        {
            DateTime current = start;
            int years = 0;

            while (current.AddYears(1) <= finish)
            {
                years++;
                current = current.AddYears(1);
            }

            int monthes = 0;

            // Months are counted from the date left after whole years, so AddMonths clamping
            // applies here. Starting on Jan 31 2020, one month lands on Feb 29.
            while (current.AddMonths(1) <= finish)
            {
                monthes++;
                current = current.AddMonths(1);
            }

            int days = 0;

            while (current.AddDays(1) <= finish)
            {
                days++;
                current = current.AddDays(1);
            }

            int hours = 0;

            while (current.AddHours(1) <= finish)
            {
                hours++;
                current = current.AddHours(1);
            }

            int minutes = 0;

            while (current.AddMinutes(1) <= finish)
            {
                minutes++;
                current = current.AddMinutes(1);
            }

            int seconds = 0;

            while (current.AddSeconds(1) <= finish)
            {
                seconds++;
                current = current.AddSeconds(1);
            }

            // The true branch assigns through the public setters one unit at a time. If each
            // assignment reaches AfterSetPropertValue, the owner's finish date is recomputed after
            // every unit, using partly updated values until the last one.
            if (notifyProperties)
            {
                YearsNumber = years;
                MonthsNumber = monthes;
                DaysNumber = days;
                HoursNumber = hours;
                MinutesNumber = minutes;
                SecondsNumber = seconds;
            }
            else
            {
                // Writes by property name through SetValue with false as the third argument,
                // instead of through the setters.
                SetValue(EntityType.GetProperty(PropertyName.YearsNumber), years, false);
                SetValue(EntityType.GetProperty(PropertyName.MonthsNumber), monthes, false);
                SetValue(EntityType.GetProperty(PropertyName.DaysNumber), days, false);
                SetValue(EntityType.GetProperty(PropertyName.HoursNumber), hours, false);
                SetValue(EntityType.GetProperty(PropertyName.MinutesNumber), minutes, false);
                SetValue(EntityType.GetProperty(PropertyName.SecondsNumber), seconds, false);
            }
        }
         
        /// <summary>
        /// Applies the units from years down to seconds, treating null as 0. Because AddMonths
        /// clamps to the month's last day, Jan 31 plus 1 month gives Feb 28 or 29.
        /// </summary>
        public static DateTime operator +(DateTime dateTime, EventDurationEntity eventDuration)
        {
            var res = dateTime.AddYears(eventDuration.YearsNumber ?? 0);
            res = res.AddMonths(eventDuration.MonthsNumber ?? 0);
            res = res.AddDays(eventDuration.DaysNumber ?? 0);
            res = res.AddHours(eventDuration.HoursNumber ?? 0);
            res = res.AddMinutes(eventDuration.MinutesNumber ?? 0);
            res = res.AddSeconds(eventDuration.SecondsNumber ?? 0);

            return res;
        }

        /// <summary>
        /// Applies the negated units in the reverse order of the + operator, seconds first and
        /// years last. A null unit negates to null and then becomes 0. Clamping in AddMonths means
        /// subtracting after adding does not always return the starting date.
        /// </summary>
        public static DateTime operator -(DateTime dateTime, EventDurationEntity eventDuration)
        {
            var res = dateTime.AddSeconds(-eventDuration.SecondsNumber ?? 0);
            res = res.AddMinutes(-eventDuration.MinutesNumber ?? 0);
            res = res.AddHours(-eventDuration.HoursNumber ?? 0);
            res = res.AddDays(-eventDuration.DaysNumber ?? 0);
            res = res.AddMonths(-eventDuration.MonthsNumber ?? 0);
            res = res.AddYears(-eventDuration.YearsNumber ?? 0);

            return res;
        }

        /// <summary>
        /// The IDuration view reports unset units as 0, matching how the operators and CompareTo
        /// treat null.
        /// </summary>
        int IDuration.Years => YearsNumber ?? 0;

        int IDuration.Months => MonthsNumber ?? 0;

        int IDuration.Days => DaysNumber ?? 0;

        int IDuration.Hours => HoursNumber ?? 0;

        int IDuration.Minutes => MinutesNumber ?? 0;

        int IDuration.Seconds => SecondsNumber ?? 0;

        /// <summary>
        /// Compares unit by unit from years to seconds, with null counted as 0, and returns the
        /// difference of the first unequal unit, so only its sign is meaningful. Units are not
        /// converted into one another: 1 month compares greater than 0 months and 40 days.
        /// </summary>
        public int CompareTo(EventDurationEntity other)
        {
            if ((YearsNumber ?? 0) != (other.YearsNumber ?? 0))
            {
                return (YearsNumber ?? 0) - (other.YearsNumber ?? 0);
            }

            if ((MonthsNumber ?? 0) != (other.MonthsNumber ?? 0))
            {
                return (MonthsNumber ?? 0) - (other.MonthsNumber ?? 0);
            }

            if ((DaysNumber ?? 0) != (other.DaysNumber ?? 0))
            {
                return (DaysNumber ?? 0) - (other.DaysNumber ?? 0);
            }

            if ((HoursNumber ?? 0) != (other.HoursNumber ?? 0))
            {
                return (HoursNumber ?? 0) - (other.HoursNumber ?? 0);
            }

            if ((MinutesNumber ?? 0) != (other.MinutesNumber ?? 0))
            {
                return (MinutesNumber ?? 0) - (other.MinutesNumber ?? 0);
            }

            if ((SecondsNumber ?? 0) != (other.SecondsNumber ?? 0))
            {
                return (SecondsNumber ?? 0) - (other.SecondsNumber ?? 0);
            }

            return 0;
        }

        /// <summary>
        /// All four comparison operators throw ArgumentNullException for a null side, then defer to
        /// CompareTo. The null checks use reference comparison, since == is not overloaded here.
        /// </summary>
        public static bool operator >(EventDurationEntity left, EventDurationEntity right)
        {
            if (left == null)
                throw new ArgumentNullException(nameof(left));
            if (right == null)
                throw new ArgumentNullException(nameof(right));

            return left.CompareTo(right) > 0;
        }

        public static bool operator <(EventDurationEntity left, EventDurationEntity right)
        {
            if (left == null)
                throw new ArgumentNullException(nameof(left));
            if (right == null)
                throw new ArgumentNullException(nameof(right));

            return left.CompareTo(right) < 0;
        }

        public static bool operator >=(EventDurationEntity left, EventDurationEntity right)
        {
            if (left == null)
                throw new ArgumentNullException(nameof(left));
            if (right == null)
                throw new ArgumentNullException(nameof(right));

            return left.CompareTo(right) >= 0;
        }

        public static bool operator <=(EventDurationEntity left, EventDurationEntity right)
        {
            if (left == null)
                throw new ArgumentNullException(nameof(left));
            if (right == null)
                throw new ArgumentNullException(nameof(right));

            return left.CompareTo(right) <= 0;
        }

        #region Constructors

        public EventDurationEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// The property getters and setters index the entity by these descriptors, so each must be
        /// assigned before its property is read or written.
        /// </summary>
        public static IModelPropertyInfo YearsNumberPropertyInfo { get; internal set; }

        public static IModelPropertyInfo MonthsNumberPropertyInfo { get; internal set; }

        public static IModelPropertyInfo DaysNumberPropertyInfo { get; internal set; }

        public static IModelPropertyInfo HoursNumberPropertyInfo { get; internal set; }

        public static IModelPropertyInfo MinutesNumberPropertyInfo { get; internal set; }

        public static IModelPropertyInfo SecondsNumberPropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Количество лет
        /// </summary>
        public int? YearsNumber
        {
             
            get { return (int?)this[YearsNumberPropertyInfo]; }
            set { this[YearsNumberPropertyInfo] = value; }
        }

        /// <summary>
        /// Количество месяцев
        /// </summary>
        public int? MonthsNumber
        {
             
            get { return (int?)this[MonthsNumberPropertyInfo]; }
            set { this[MonthsNumberPropertyInfo] = value; }
        }

        /// <summary>
        /// Количество дней
        /// </summary>
        public int? DaysNumber
        {
             
            get { return (int?)this[DaysNumberPropertyInfo]; }
            set { this[DaysNumberPropertyInfo] = value; }
        }

        /// <summary>
        /// Количество часов
        /// </summary>
        public int? HoursNumber
        {
             
            get { return (int?)this[HoursNumberPropertyInfo]; }
            set { this[HoursNumberPropertyInfo] = value; }
        }

        /// <summary>
        /// Количество минут
        /// </summary>
        public int? MinutesNumber
        {
             
            get { return (int?)this[MinutesNumberPropertyInfo]; }
            set { this[MinutesNumberPropertyInfo] = value; }
        }

        /// <summary>
        /// Количество секунд
        /// </summary>
        public int? SecondsNumber
        {
             
            get { return (int?)this[SecondsNumberPropertyInfo]; }
            set { this[SecondsNumberPropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// These names are the ones AfterSetPropertValue checks and FillFromDifference looks up.
        /// Renaming one here breaks both the recompute trigger and the lookup.
        /// </summary>
        public new class PropertyName : RootAdditional.PropertyName
        {
            public const string YearsNumber = "YearsNumber";
            public const string MonthsNumber = "MonthsNumber";
            public const string DaysNumber = "DaysNumber";
            public const string HoursNumber = "HoursNumber";
            public const string MinutesNumber = "MinutesNumber";
            public const string SecondsNumber = "SecondsNumber";
        }

        #endregion
    }
}
