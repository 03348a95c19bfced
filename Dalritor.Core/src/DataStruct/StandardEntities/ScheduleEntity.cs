/*
 * Models a schedule as a set of explicit date ranges (DatePoints) plus an optional recurrence
 * rule, both read through the entity's property indexer. GetNextDate merges the two sources by
 * taking the earliest candidate on or after a given date. GetNextDates calls it repeatedly,
 * stepping one day past each hit. GetEndDate combines the latest range end with the recurrence
 * end. Unscheduled and ToString report on the same two properties.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;

#endregion

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class ScheduleEntity : RootAdditional, ISchedule
    {
        #region Fields

        public const string Type = "Schedule";

        #endregion

        #region Constructors

        public ScheduleEntity(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Descriptors that key this entity's property indexer. They are static and assigned
        /// internally, so they must be set before any instance property is read or written.
        /// </summary>
        public static IModelPropertyInfo DatePointsPropertyInfo { get; internal set; }
        public static IModelPropertyInfo RecurrencePropertyInfo { get; internal set; }

        public IArrayType<DateRangeEntity> DatePoints
        {
            get { return (IArrayType<DateRangeEntity>) this[DatePointsPropertyInfo]; }
        }

        public RecurrenceEntity Recurrence
        {
            get { return (RecurrenceEntity) this[RecurrencePropertyInfo]; }
            set { this[RecurrencePropertyInfo] = value; }
        }

        public bool Unscheduled
        {
            // True only when there are no date ranges and the recurrence reports itself empty.
            get { return !DatePoints.Any() && Recurrence.Empty; }
        }

        #endregion

        #region Overridden methods

        public override string ToString()
        {
            // When date ranges exist, they are joined to the recurrence text with "; ". Otherwise
            // only the recurrence is shown. If either property is null, the base text is used
            // instead.
            if (DatePoints != null && Recurrence != null)
            {
                if (DatePoints.Count > 0)
                {
                    return string.Format("{0}; {1}", DatePoints, Recurrence);
                }
                else
                {
                    return string.Format("{0}", Recurrence);
                }
            }
            else
            {
                return base.ToString();
            }
        }

        #endregion

        #region Public methods

        public DateTime? GetEndDate()
        {
            // Ordering by EndDate and taking the last element yields the latest range end. A null
            // or empty array gives null.
            var endDatesFromDatePoints = DatePoints != null && DatePoints.Any()
                ? DatePoints.OrderBy(point => point.EndDate).Last().EndDate
                : null;
            // A missing recurrence, or one with no start date, leaves the date ranges as the only
            // source.
            if (Recurrence == null || Recurrence.StartDate == null)
            {
                return endDatesFromDatePoints;
            }
            var endDateFromRecurrenceRule = Recurrence.GetEndDate();
            // The range end is chosen only when both values exist and it is later. In every other
            // case the recurrence end is returned, so a recurrence with a null end makes the
            // result null. Example: ranges ending Jun 30 and a recurrence ending May 31 give Jun
            // 30.
            if ((endDatesFromDatePoints != null) && (endDateFromRecurrenceRule != null)
                && (endDatesFromDatePoints > endDateFromRecurrenceRule))
            {
                return endDatesFromDatePoints.Value;
            }
            else
            {
                return endDateFromRecurrenceRule;
            }
        }

        /// <summary>
        /// Collects up to maxDateCount dates and stops early when no further date exists. Example:
        /// a single range Mar 1–Mar 3, beginDate Mar 1 and maxDateCount 5 give Mar 1, Mar 2 and Mar
        /// 3. The search from Mar 4 then finds nothing, so the loop ends.
        /// </summary>
        public IEnumerable<DateTime> GetNextDates(DateTime beginDate, int maxDateCount)
        {
            var result = new List<DateTime>();
            DateTime? currentBeginDate = beginDate;
            while (result.Count < maxDateCount && currentBeginDate != null)
            {
                var date = GetNextDate(currentBeginDate.Value);
                currentBeginDate = date;
                if (date != null)
                {
                    // Ends the loop if a date repeats, so a source that returns an already
                    // collected date cannot make the loop run forever.
                    if (result.Contains(date.Value))
                    {
                        break;
                    }
                    result.Add(date.Value);
                    // The next search starts one day after the hit. Because a date inside a range
                    // is returned unchanged, every day of a range is produced in turn.
                    currentBeginDate = date.Value.AddDays(1);
                }
            }
            return result;
        }

        public DateTime? GetNextDate(DateTime beginDate)
        {
            var currentBeginDate = beginDate;
            DateTime? matchDateFromDatePoints = null;

            // Keeps only ranges that end on or after beginDate, ordered by start. Only the first
            // of them is used.
            var orderedPoints = DatePoints.Where(datePoint => datePoint.EndDate >= currentBeginDate)
                .OrderBy(datePoint => datePoint.StartDate);

            foreach (var point in orderedPoints)
            {
                // Clamps to the range start. Example: beginDate Mar 5 with range Mar 10–12 gives
                // Mar 10, while range Mar 1–8 gives Mar 5 itself.
                matchDateFromDatePoints = beginDate < point.StartDate ? point.StartDate : beginDate;
                break;
            }

            // The recurrence is consulted only when it has a start date, matching the check in
            // GetEndDate.
            var nextDateFromRecurrenceRule = Recurrence != null && Recurrence.StartDate != null
                ? Recurrence.GetNextDate(beginDate)
                : null;
            if (matchDateFromDatePoints == null && nextDateFromRecurrenceRule == null)
            {
                return null;
            }

            if (matchDateFromDatePoints != null)
            {
                // The earlier of the two candidates wins. On a tie the range value is taken, which
                // is the same date.
                currentBeginDate = nextDateFromRecurrenceRule == null
                    ? matchDateFromDatePoints.Value
                    : nextDateFromRecurrenceRule.Value < matchDateFromDatePoints.Value
                        ? nextDateFromRecurrenceRule.Value
                        : matchDateFromDatePoints.Value;
            }
            else
            {
                currentBeginDate = nextDateFromRecurrenceRule.Value;
            }
            return currentBeginDate;
        }

        #endregion

        #region Nested Classes

        public class PropertyName : RootAdditional.PropertyName
        {
            public const string DatePoints = "DatePoints";
            public const string Recurrence = "Recurrence";
        }

        #endregion
    }
}
