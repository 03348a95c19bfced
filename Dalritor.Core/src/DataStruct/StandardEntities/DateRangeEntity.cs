/*
 * Stores a start/end date pair as an entity whose two nullable values are read and written through
 * the base indexer, keyed by static descriptors assigned inside the assembly. It formats the pair,
 * tests containment and overlap, and Merge calls Intersect to fold start-sorted ranges that
 * overlap or lie within one day of each other.
 */
namespace Dalritor.Core.DataStruct.StandardEntities
{
    using Dalritor.Core.DataStruct.CustomModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DateRangeEntity : RootAdditional
    {
        /// <summary>
        /// Gets or sets the StartDate property info.
        /// </summary>
        public static IModelPropertyInfo StartDatePropertyInfo { get; internal set; }

        /// <summary>
        /// Gets or sets the EndDate property info.
        /// </summary>
        public static IModelPropertyInfo EndDatePropertyInfo { get; internal set; }

        public DateTime? StartDate
        {
            get => (DateTime?)this[StartDatePropertyInfo];
            set => this[StartDatePropertyInfo] = value;
        }

        public DateTime? EndDate
        {
            get => (DateTime?)this[EndDatePropertyInfo];
            set => this[EndDatePropertyInfo] = value;
        }

        /// <summary>
        /// The new modifier hides the inherited PropertyName class while deriving from it, so these
        /// names sit beside the base names.
        /// </summary>
        public new class PropertyName : RootAdditional.PropertyName
        {
            public const string StartDate = "StartDate";

            public const string EndDate = "EndDate";
        }

        public const string Type = "DateRange";

        public DateRangeEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        public override string ToString()
        {
            // A missing bound falls back to the base text; equal bounds print once, otherwise as
            // "start - end", both in the current culture's "G" pattern.
            if (!StartDate.HasValue
                || !EndDate.HasValue)
            {
                return base.ToString();
            }

            if (StartDate.Equals(EndDate))
            {
                return StartDate.Value.ToString("G");
            }

            return $"{(StartDate.Value.ToString("G"))} - {(EndDate.Value.ToString("G"))}";
        }

        public bool Contains(DateTime startDate, DateTime endDate)
        {
            // Both ends are inclusive, and lifted nullable comparisons give false when a bound is
            // null, so an open range contains nothing.
            return StartDate <= startDate
                && EndDate >= endDate;
        }

        /// <summary>
        /// Returns intersect (new start date / new end date) between (this.startDate, this.endDate) and (startDate, endDate)
        /// </summary>
        public bool Intersect(DateTime startDate, DateTime endDate, out DateTime newStartDate, out DateTime newEndDate)
        {
            // Value throws InvalidOperationException if this range lacks a bound, before any test
            // runs.
            newStartDate = this.StartDate.Value;
            newEndDate = this.EndDate.Value;
            var res = false;

            //  Find intersect interval (startDate, endDate) with connection (this.startDate, this.endDate)
            if (EndDate < startDate.AddDays(-1) || endDate.AddDays(1) < StartDate)
            {
                // The one-day slack joins touching ranges: day 1-5 and day 6-10 pass, since 5 is
                // not before 6 minus one day.
                return false;
            }

            // Each side widens to the argument's bound when that reaches further; res stays false
            // only when this range strictly encloses the argument.
            if (startDate <= StartDate)
            {
                newStartDate = startDate;
                res = true;
            }
            if (endDate >= EndDate)
            {
                newEndDate = endDate;
                res = true;
            }
            return res;
        }

        public static bool Merge(IEnumerable<DateRangeEntity> inRanges, out IEnumerable<DateRangeEntity> ranges)
        {
            // An empty input returns false, with ranges left as the empty copy.
            ranges = inRanges.ToList();
            //  Prepare variables
            var intervals = new List<DateRangeEntity>();

            if (!ranges.Any())
            {
                return false;
            }

            //  Order intervals by start date
            var orderedintervals = ranges.OrderBy(range => range.StartDate);
            // After sorting, next never starts before current, so an accepted overlap widens
            // current to the union.
            var current = orderedintervals.First();
            intervals.Add(current);
            var wasMerge = false;
            foreach (var next in orderedintervals.Skip(1))
            {
                if (next.Intersect(current.StartDate.Value, current.EndDate.Value, out var newStartDate, out var newEndDate))
                {
                    // The union is written into the current entity, so input entities are modified
                    // and the absorbed one is dropped.
                    current.StartDate = newStartDate;
                    current.EndDate = newEndDate;
                    wasMerge = true;
                }
                else
                {
                    current = next;
                    intervals.Add(current);
                }
            }
            ranges = intervals;
            return wasMerge;
        }

        public static DateRangeEntity CreateDateRange(DateTime startDate, DateTime endDate, IEntityManager entityManager)
        {
            // Bounds are set through string keys equal to the PropertyName constants.
            var range = entityManager.CreateEntity<DateRangeEntity>(null);
            range["StartDate"] = startDate;
            range["EndDate"] = endDate;
            return range;
        }
    }
}
