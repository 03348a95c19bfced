/*
 * Stores a recurrence rule as typed properties over the inherited property indexer and expands it
 * into concrete occurrence dates. A rule is a start date, an optional end date or occurrence
 * limit, a frequency with an interval, and either a day of month and month of year or an nth or
 * last weekday taken from the single day selected in DaysOfWeek. GetAllDates lazily yields
 * occurrences and GetDatesWithin clips that sequence to a window. GetNextDate and GetEndDate run
 * similar walks in their own loops: one finds the first occurrence on or after a given day, the
 * other the last occurrence allowed by the limit. Nothing is cached, so each call reads the
 * current property values, and every value a branch reads through .Value must be set for that
 * branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Common;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    /// <summary>
    /// Rule entity built on RootAdditional. It declares no instance fields, so every value lives in
    /// the base class's indexer storage and the typed properties below are views over that storage.
    /// </summary>
    public class RecurrenceEntity : RootAdditional
    {
        /// <summary>
        /// Hides the base PropertyName class with new but derives from it, so the base names stay
        /// reachable through RecurrenceEntity.PropertyName alongside the ones added here. The Range
        /// prefix groups the start, end and limit values; the Pattern prefix groups the repeat
        /// rule.
        /// </summary>
        new public class PropertyName : RootAdditional.PropertyName
        {
            public const string StartDate = "RangeStartDate";
            public const string EndDate = "RangeEndDate";
            public const string MaxOccurrences = "RangeMaxOccurrences";
            public const string Frequency = "PatternFrequency";
            public const string Interval = "PatternInterval";
            public const string DayOfMonth = "PatternDayOfMonth";
            public const string OccurrenceOfDayInMonth = "PatternOccurrenceOfDayInMonth";
            public const string MonthOfYear = "PatternMonthOfYear";
            public const string DaysOfWeek = "PatternDaysOfWeek";
        }

        /// <summary>
        /// Length of a week. It serves as a day count for week steps and as the modulus when
        /// computing how far one weekday lies from another.
        /// </summary>
        private const int DAYS_OF_WEEK_COUNT = 7;

        /// <summary>
        /// Identifier of this entity kind. Being a const, it is read as RecurrenceEntity.Type
        /// rather than per instance.
        /// </summary>
        public const string Type = "Recurrence";

        /// <summary>
        /// The setters are internal, so only code in this assembly assigns these keys. Every typed
        /// property below passes one of them to the inherited indexer.
        /// </summary>
        public static IModelPropertyInfo StartDatePropertyInfo { get; internal set; }
        public static IModelPropertyInfo EndDatePropertyInfo { get; internal set; }
        public static IModelPropertyInfo MaxOccurrencesPropertyInfo { get; internal set; }
        public static IModelPropertyInfo FrequencyPropertyInfo { get; internal set; }
        public static IModelPropertyInfo IntervalPropertyInfo { get; internal set; }
        public static IModelPropertyInfo DayOfMonthPropertyInfo { get; internal set; }
        public static IModelPropertyInfo OccurrenceOfDayInMonthPropertyInfo { get; internal set; }
        public static IModelPropertyInfo MonthOfYearPropertyInfo { get; internal set; }
        public static IModelPropertyInfo DaysOfWeekPropertyInfo { get; internal set; }

        /// <summary>
        /// Anchor of every calculation. The frequency branches of GetEndDate, GetAllDates and
        /// GetNextDate read it with .Value, so they throw InvalidOperationException when it is
        /// null. Its time of day is carried through AddDays, AddMonths and AddYears into the
        /// returned dates.
        /// </summary>
        public DateTime? StartDate
		{
            // Reads and writes go straight through the inherited indexer keyed by
            // StartDatePropertyInfo. The other typed properties follow the same pattern, each with
            // its own key and cast.
            get { return (DateTime?)this[StartDatePropertyInfo]; }
            set { this[StartDatePropertyInfo] = value; }
        }

        /// <summary>
        /// Upper bound. The daily and weekly walks in GetAllDates stop at the first candidate past
        /// it, and GetNextDate returns null for a result after it. Comparisons include the time of
        /// day.
        /// </summary>
        public DateTime? EndDate
		{
            get { return (DateTime?)this[EndDatePropertyInfo]; }
            set { this[EndDatePropertyInfo] = value; }
        }

        /// <summary>
        /// Occurrence limit. When it is set, GetEndDate derives the last date from it instead of
        /// returning EndDate, and the date walks stop once they have counted this many occurrences.
        /// </summary>
        public int? MaxOccurrences
		{
            get { return (int?)this[MaxOccurrencesPropertyInfo]; }
            set { this[MaxOccurrencesPropertyInfo] = value; }
        }

        /// <summary>
        /// Selects the branch in every date method. A null value, or a value without a case, leaves
        /// GetAllDates empty and GetNextDate null. With MaxOccurrences set, GetEndDate then returns
        /// StartDate.
        /// </summary>
        public RecurrenceFrequency? Frequency
		{
            get { return (RecurrenceFrequency?)this[FrequencyPropertyInfo]; }
            set { this[FrequencyPropertyInfo] = value; }
        }

        /// <summary>
        /// Step size in the frequency's unit: days for Daily, weeks for Weekly, months for Monthly.
        /// The yearly branches step one year at a time and never read it.
        /// </summary>
        public int? Interval
		{
            get { return (int?)this[IntervalPropertyInfo]; }
            set { this[IntervalPropertyInfo] = value; }
        }

        /// <summary>
        /// Target day for the monthly and yearly patterns that are not driven by
        /// OccurrenceOfDayInMonth.
        /// </summary>
        public int? DayOfMonth
		{
            get { return (int?)this[DayOfMonthPropertyInfo]; }
            set { this[DayOfMonthPropertyInfo] = value; }
        }

        /// <summary>
        /// The property shares its name with its enum type. Inside the methods the bare name
        /// therefore means the property, and the enum members are written with the Dalritor.Common
        /// prefix. First to Fourth select the nth matching weekday and Last the final one; null or
        /// None sends the monthly and yearly branches to DayOfMonth.
        /// </summary>
        public OccurrenceOfDayInMonth? OccurrenceOfDayInMonth
		{
            get { return (OccurrenceOfDayInMonth?)this[OccurrenceOfDayInMonthPropertyInfo]; }
            set { this[OccurrenceOfDayInMonthPropertyInfo] = value; }
        }

        /// <summary>
        /// Month used by the yearly patterns. It is compared with DateTime.Month, and the code
        /// reaches it by adding MonthOfYear minus the current month.
        /// </summary>
        public int? MonthOfYear
		{
            get { return (int?)this[MonthOfYearPropertyInfo]; }
            set { this[MonthOfYearPropertyInfo] = value; }
        }

        /// <summary>
        /// Selected weekdays. Their values are cast to int or DayOfWeek and matched against
        /// DateTime.DayOfWeek, where Sunday is 0. The nth and last weekday patterns call Single()
        /// on the selection, which throws InvalidOperationException unless exactly one day is
        /// selected.
        /// </summary>
        public WeekScheduleEntity DaysOfWeek
		{
            get { return (WeekScheduleEntity)this[DaysOfWeekPropertyInfo]; }
            set { this[DaysOfWeekPropertyInfo] = value; }
        }

        /// <summary>
        /// Returns the fixed resource text for a rule whose frequency is not None, and the base
        /// text otherwise. GetValueOrDefault makes a null Frequency compare as the enum's default
        /// value.
        /// </summary>
        public override string ToString()
        {
            if (!RecurrenceFrequency.None.Equals(Frequency.GetValueOrDefault()))
            {
                return Resources.RecurrenceEntity_ValueText;
            }

            return base.ToString();
        }

        /// <summary>
        /// Without an occurrence limit it returns EndDate unchanged. Otherwise it walks forward
        /// from StartDate, counting MaxOccurrences occurrences of the pattern, and returns the date
        /// of the last one. If a limit is set but Frequency is null or has no case, the result is
        /// StartDate. The walk never reads EndDate.
        /// </summary>
        public DateTime? GetEndDate()
        {
            if (MaxOccurrences != null)
            {
                var date = StartDate.Value;

                if (Frequency != null)
                {
                    switch (Frequency.GetValueOrDefault())
                    {
                        case RecurrenceFrequency.Daily:
                            // With weekdays selected, the daily walk ignores Interval: it steps
                            // one day at a time and counts each day whose weekday is selected.
                            if (!DaysOfWeek.IsEmpty)
                            {
                                // The counter advances only on matching days, but the date
                                // advances on every pass, so the loop ends one day past the last
                                // match. Example: StartDate on a Monday, Monday and Wednesday
                                // selected, limit 3. Matches fall on Monday, Wednesday and the
                                // next Monday; the loop stops on that Tuesday and the result is
                                // that Monday.
                                for (var i = 0; i < MaxOccurrences;)
                                {
                                    if (DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)date.DayOfWeek))
                                    {
                                        i++;
                                    }

                                    date = date.AddDays(1);
                                }

                                // Steps back from the day after the last match. With a limit of 0
                                // or less the loop never runs, and the result is the day before
                                // StartDate.
                                date = date.AddDays(-1);
                            }
                            else
                            {
                                // Adds Interval once per occurrence after StartDate. A limit of 3
                                // with Interval 2 gives StartDate plus 4 days.
                                for (var i = 1; i < MaxOccurrences; i++)
                                {
                                    date = date.AddDays(Interval.Value);
                                }
                            }

                            break;
                        case RecurrenceFrequency.Weekly:
                            // Distance from one active week's Monday to the next, used once an
                            // occurrence has been counted.
                            var daysBefore = DAYS_OF_WEEK_COUNT * Interval.Value;
                            var startDate = StartDate.Value;
                            // Moves to the Monday of the week; DayOfWeek counts Sunday as 0, so
                            // a Sunday goes back six days.
                            startDate = startDate.AddDays(-(((int)startDate.DayOfWeek + 6) % DAYS_OF_WEEK_COUNT));
                            // Exclusive end of the week block being scanned.
                            var nextWeek = startDate.AddDays(DAYS_OF_WEEK_COUNT);
                            var endDate = startDate;
                            var count = 0;
                            // After each block the step jumps Interval weeks once any occurrence
                            // is counted, but only one week while the count is still 0. A first
                            // week with no selected day after StartDate therefore does not use up
                            // the interval. Example: StartDate a Wednesday, Monday and Friday
                            // selected, Interval 2, limit 3. Friday counts 1, the block moves two
                            // weeks past that week's Monday, and the Monday and Friday there count
                            // 2 and 3, so that Friday is the result.
                            for (; count < MaxOccurrences; startDate = startDate.AddDays(count > 0 ? daysBefore : DAYS_OF_WEEK_COUNT), nextWeek = startDate.AddDays(DAYS_OF_WEEK_COUNT))
                            {
                                // Only the first block can begin before StartDate, so it is
                                // clamped to StartDate; later blocks start on their Monday. When
                                // no weekday is selected, every day counts. After the inner break,
                                // the outer step still runs but leaves endDate on the last counted
                                // day.
                                for (endDate = startDate < StartDate.Value ? StartDate.Value : startDate; endDate < nextWeek; endDate = endDate.AddDays(1))
                                {
                                    if (DaysOfWeek.IsEmpty || DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)endDate.DayOfWeek))
                                    {
                                        count++;
                                        if (count >= MaxOccurrences)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            // endDate holds the last counted day. With a limit of 0 or less the
                            // loop body never runs, and this is the Monday of StartDate's week.
                            date = endDate;
                            break;
                        case RecurrenceFrequency.Monthly:
                            // Branch for the nth or last weekday of the month. The target weekday
                            // comes from Single() on the selection.
                            if (OccurrenceOfDayInMonth != null && OccurrenceOfDayInMonth != Dalritor.Common.OccurrenceOfDayInMonth.None)
                            {
                                // 1 to 4 for First to Fourth; null stands for Last.
                                int? occurenceOfDayInMonth = GetOccurenceOfDayInMonth();
                                // First day of StartDate's month, keeping StartDate's time of day.
                                var currentMonth = date.AddDays(-date.Day + 1);
                                // Moves forward 0 to 6 days to the first selected weekday. Adding
                                // 7 before the modulo keeps the offset non-negative. Example: the
                                // 1st is a Wednesday (3) and the target is Tuesday (2); (2 - 3 +
                                // 7) % 7 = 6, which gives the 7th.
                                currentMonth = currentMonth.AddDays(((int)DaysOfWeek.GetSelectedDays().Single() - (int)currentMonth.DayOfWeek + DAYS_OF_WEEK_COUNT) % DAYS_OF_WEEK_COUNT);
                                // Comparing an int with a null int? yields false. For Last this
                                // loop is therefore skipped and the while below runs instead; for
                                // a number n it adds n - 1 weeks.
                                for (int i = 1; i < occurenceOfDayInMonth; i++)
                                {
                                    currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                // For Last, keeps adding a week while one week later is still in
                                // the same month, ending on the month's final matching weekday.
                                while (occurenceOfDayInMonth == null && currentMonth.AddDays(DAYS_OF_WEEK_COUNT).Month == currentMonth.Month)
                                {
                                    currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                // If the first month's occurrence falls before StartDate, counting
                                // starts in the next month.
                                if (currentMonth < date)
                                {
                                    date = date.AddMonths(1);
                                }

                                // Moves to the last day of the previous month. The first pass goes
                                // to the first of that month and adds Interval months, so with
                                // Interval 1 it lands on the starting month. Each later pass
                                // starts from the month of the previous result. Example: Interval
                                // 1, limit 3, first occurrence not before StartDate. The passes
                                // visit the start month and the next two, and the third month's
                                // occurrence is returned.
                                date = date.AddDays(-date.Day);
                                for (var i = 0; i < MaxOccurrences; i++)
                                {
                                    date = date.AddDays(-date.Day + 1).AddMonths(Interval.Value);
                                    // Aligns the first of the month to the selected weekday using
                                    // the same non-negative modulo offset as above, then adds
                                    // weeks or moves to the last match.
                                    if ((int)date.DayOfWeek != (int)DaysOfWeek.GetSelectedDays().Single())
                                    {
                                        date = date.AddDays(((int)DaysOfWeek.GetSelectedDays().Single() - (int)date.DayOfWeek + DAYS_OF_WEEK_COUNT) % DAYS_OF_WEEK_COUNT);
                                    }

                                    for (int k = 1; k < occurenceOfDayInMonth; k++)
                                    {
                                        date = date.AddDays(DAYS_OF_WEEK_COUNT);
                                    }

                                    while (occurenceOfDayInMonth == null && date.AddDays(DAYS_OF_WEEK_COUNT).Month == date.Month)
                                    {
                                        date = date.AddDays(DAYS_OF_WEEK_COUNT);
                                    }
                                }

                                break;
                            }

                            // Day-of-month branch. A StartDate already past DayOfMonth starts
                            // counting in the next month.
                            if (date.Day > DayOfMonth.Value)
                            {
                                date = date.AddMonths(1);
                            }

                            // From the last day of the previous month, each pass adds Interval
                            // months and then sets the day with AddDays. A DayOfMonth beyond the
                            // month's length therefore carries into the following month. Example:
                            // StartDate on day 20, DayOfMonth 15, Interval 1, limit 2. The date
                            // moves a month on, falls back to the last day of StartDate's month,
                            // and the passes give the 15th of the next month and then of the month
                            // after; the latter is returned.
                            date = date.AddDays(-date.Day);
                            for (var i = 0; i < MaxOccurrences; i++)
                            {
                                date = date.AddMonths(Interval.Value);
                                date = date.AddDays(-date.Day + DayOfMonth.Value);
                            }

                            break;
                        case RecurrenceFrequency.Yearly:
                            // Yearly nth-weekday branch. Unlike GetOccurenceOfDayInMonth, this
                            // switch maps Last, and any other value, to 5, so four weeks are added
                            // to the first matching weekday of the month.
                            if (OccurrenceOfDayInMonth != null && OccurrenceOfDayInMonth != Dalritor.Common.OccurrenceOfDayInMonth.None)
                            {
                                int occurenceOfDayInMonth;
                                switch (OccurrenceOfDayInMonth)
                                {
                                    case Dalritor.Common.OccurrenceOfDayInMonth.First:
                                        occurenceOfDayInMonth = 1;
                                        break;
                                    case Dalritor.Common.OccurrenceOfDayInMonth.Second:
                                        occurenceOfDayInMonth = 2;
                                        break;
                                    case Dalritor.Common.OccurrenceOfDayInMonth.Third:
                                        occurenceOfDayInMonth = 3;
                                        break;
                                    case Dalritor.Common.OccurrenceOfDayInMonth.Fourth:
                                        occurenceOfDayInMonth = 4;
                                        break;
                                    default:
                                        occurenceOfDayInMonth = 5;
                                        break;
                                }

                                // On the first pass this moves a year on only when StartDate's
                                // month is after MonthOfYear; the day within the month is not
                                // compared. Each later pass adds one year. Each pass then goes to
                                // the first day of MonthOfYear.
                                for (var i = 0; i < MaxOccurrences; i++)
                                {
                                    if (date.Month > MonthOfYear.Value)
                                    {
                                        date = date.AddYears(1);
                                    }

                                    date = date.AddYears(i > 0 ? 1 : 0);
                                    date = date.AddMonths(MonthOfYear.Value - date.Month);
                                    date = date.AddDays(-date.Day + 1);
                                    // Aligns the first of the month to the selected weekday. If
                                    // its weekday number is past the target, it first moves to the
                                    // next Sunday (0), then adds the target number. Example: the
                                    // 1st is a Friday (5) and the target is Tuesday (2). Adding 2
                                    // reaches Sunday the 3rd, and adding 2 more reaches Tuesday
                                    // the 5th.
                                    if ((int)date.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                                    {
                                        date = date.AddDays(DAYS_OF_WEEK_COUNT - (int)date.DayOfWeek);
                                    }

                                    date = date.AddDays((int)DaysOfWeek.GetSelectedDays().Single() - (int)date.DayOfWeek);
                                    // Adds occurrence minus one weeks to reach the nth matching
                                    // weekday.
                                    for (int k = 1; k < occurenceOfDayInMonth; k++)
                                    {
                                        date = date.AddDays(DAYS_OF_WEEK_COUNT);
                                    }
                                }

                                break;
                            }

                            // Yearly by date. Each pass takes the same year step as above, then
                            // moves to MonthOfYear and sets DayOfMonth with AddDays. AddMonths may
                            // first clamp the day to a shorter month's end; AddDays then restores
                            // the target day or rolls past the month's end. The result is the date
                            // reached on the last pass.
                            for (var i = 0; i < MaxOccurrences; i++)
                            {
                                if (date.Month > MonthOfYear.Value)
                                {
                                    date = date.AddYears(1);
                                }

                                date = date.AddYears(i > 0 ? 1 : 0);
                                date = date.AddMonths(MonthOfYear.Value - date.Month);
                                date = date.AddDays(DayOfMonth.Value - date.Day);
                            }

                            break;
                    }
                }

                // Reached only when a limit is set; StartDate's time of day is kept throughout.
                return date;
            }

            // Without a limit the end is whatever EndDate holds, possibly null.
            return EndDate;
        }

        /// <summary>
        /// Iterator: nothing runs, and no exception from a missing value surfaces, until the
        /// sequence is enumerated, and each enumeration recomputes from the current properties. The
        /// daily and weekly walks stop at MaxOccurrences or past EndDate. The monthly and yearly
        /// loops stop only at MaxOccurrences, so without a limit they never end and a caller must
        /// bound them, as GetDatesWithin does. A null or unmatched Frequency yields nothing.
        /// </summary>
        public IEnumerable<DateTime> GetAllDates()
        {
            // Selected weekdays as a set for membership tests. An empty selection is widened to
            // all seven days, so every day matches.
            var daysOfWeek =
                new HashSet<DayOfWeek>(
                    DaysOfWeek.GetSelectedDays()
                              .Select(d => (DayOfWeek)d));

            if (daysOfWeek.Count == 0)
            {
                daysOfWeek.Add(DayOfWeek.Monday);
                daysOfWeek.Add(DayOfWeek.Tuesday);
                daysOfWeek.Add(DayOfWeek.Wednesday);
                daysOfWeek.Add(DayOfWeek.Thursday);
                daysOfWeek.Add(DayOfWeek.Friday);
                daysOfWeek.Add(DayOfWeek.Saturday);
                daysOfWeek.Add(DayOfWeek.Sunday);
            }

            switch (Frequency)
            {
                case RecurrenceFrequency.Daily:
                    {
                        var localDate = StartDate.Value;

                        // When Interval is a multiple of 7, every step lands on StartDate's
                        // weekday. If that weekday is not selected, no date could ever match and
                        // the loop below would spin forever, so the sequence ends empty instead.
                        if (Interval.Value % DAYS_OF_WEEK_COUNT == 0 && !daysOfWeek.Contains(localDate.DayOfWeek))
                        {
                            yield break;
                        }

                        var i = 0;

                        // The loop stops before yielding once the limit is reached or the
                        // candidate is past EndDate. A candidate is yielded only if its weekday is
                        // selected, and only yielded dates count toward the limit. Example:
                        // Interval 2, only Monday selected, StartDate a Monday. Candidates come
                        // every 2 days, and a date is yielded every 14 days.
                        while (true)
                        {
                            if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                            {
                                yield break;
                            }

                            if (EndDate.HasValue && localDate > EndDate.Value)
                            {
                                yield break;
                            }

                            if (daysOfWeek.Contains(localDate.DayOfWeek))
                            {
                                yield return localDate;
                                i++;
                            }

                            localDate = localDate.AddDays(Interval.Value);
                        }
                    }
                case RecurrenceFrequency.Weekly:
                    {
                        // The date is shifted back to the Monday of StartDate's week, six days
                        // when StartDate is a Sunday (0).
                        // The time is dropped here and restored for each week below.
                        DateTime weekStart = StartDate.Value.Date.AddDays(-(((int)StartDate.Value.DayOfWeek + 6) % DAYS_OF_WEEK_COUNT));
                        DateTime nextWeekStart = weekStart.AddDays(DAYS_OF_WEEK_COUNT);

                        // The first week is scanned from StartDate itself, with its time of day,
                        // up to the following Monday.
                        var localDate = StartDate.Value;

                        var i = 0;

                        // Records whether the first week produced any date; this decides how far
                        // away the next block starts.
                        bool currentWeekHasMatches = false;

                        while (localDate < nextWeekStart)
                        {
                            if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                            {
                                yield break;
                            }

                            if (EndDate.HasValue && localDate > EndDate.Value)
                            {
                                yield break;
                            }

                            if (daysOfWeek.Contains(localDate.DayOfWeek))
                            {
                                i++;
                                currentWeekHasMatches = true;
                                yield return localDate;
                            }

                            localDate = localDate.AddDays(1);
                        }

                        // A first week with matches advances Interval weeks from its Monday; a
                        // first week without matches advances only one week, so the interval
                        // counts from the first week that produced a date. Example: StartDate a
                        // Thursday, Monday and Tuesday selected, Interval 2. Nothing is left in
                        // the first week, so the next Monday and Tuesday are yielded, then the
                        // pair two weeks after that.
                        if (currentWeekHasMatches)
                        {
                            weekStart = weekStart.AddDays(DAYS_OF_WEEK_COUNT * Interval.Value);
                        }
                        else
                        {
                            weekStart = weekStart.AddDays(DAYS_OF_WEEK_COUNT);
                        }

                        while (true)
                        {
                            nextWeekStart = weekStart.AddDays(DAYS_OF_WEEK_COUNT);
                            // Each later block starts on its Monday with StartDate's time of day
                            // added back, so every yielded date shares that time.
                            localDate = weekStart + StartDate.Value.TimeOfDay;

                            while (localDate < nextWeekStart)
                            {
                                // The limit and EndDate checks run before every day, so the
                                // sequence can end partway through a week.
                                if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                                {
                                    yield break;
                                }

                                if (EndDate.HasValue && localDate > EndDate.Value)
                                {
                                    yield break;
                                }

                                if (daysOfWeek.Contains(localDate.DayOfWeek))
                                {
                                    i++;
                                    yield return localDate;
                                }

                                localDate = localDate.AddDays(1);
                            }

                            weekStart = weekStart.AddDays(DAYS_OF_WEEK_COUNT * Interval.Value);
                        }
                    }

                case RecurrenceFrequency.Monthly:
                    if (OccurrenceOfDayInMonth != null && OccurrenceOfDayInMonth != Dalritor.Common.OccurrenceOfDayInMonth.None)
                    {
                        // 1 to 4 for First to Fourth; null for Last.
                        var occurenceOfDayInMonth = GetOccurenceOfDayInMonth();

                        var localDate = StartDate.Value;

                        // First day of StartDate's month, keeping its time of day.
                        var currentMonth = localDate.AddDays(-localDate.Day + 1);

                        // Finds the first selected weekday in the month. A start past the target
                        // first jumps to the next Monday (1), then the signed difference is added.
                        // Example: the 1st is a Wednesday (3) and the target is Sunday (0). Adding
                        // 5 reaches Monday the 6th, then -1 gives Sunday the 5th.
                        if ((int)currentMonth.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                        {
                            currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT - (int)currentMonth.DayOfWeek + 1);
                        }

                        currentMonth = currentMonth.AddDays((int)DaysOfWeek.GetSelectedDays().Single() - (int)currentMonth.DayOfWeek);

                        if (occurenceOfDayInMonth != null)
                        {
                            for (int i = 1; i < occurenceOfDayInMonth; i++)
                            {
                                currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);
                            }
                        }
                        else
                        {
                            // The same day number a month later, minus that day number, gives the
                            // last day of the current month. The day here is at most 7, so
                            // AddMonths never clamps it. Weeks are added until the date passes
                            // that last day, and one week is taken back to land on the final
                            // matching weekday.
                            var firstDayOfNextMonth = currentMonth.AddMonths(1);
                            var lastDayOfCurrentMonth = firstDayOfNextMonth.AddDays(-currentMonth.Day);
                            while (currentMonth <= lastDayOfCurrentMonth)
                            {
                                currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);
                            }

                            if (currentMonth > lastDayOfCurrentMonth)
                            {
                                currentMonth = currentMonth.AddDays(-DAYS_OF_WEEK_COUNT);
                            }
                        }

                        // The loop's first pass adds intervalValue months. The value is 0 when the
                        // starting month's occurrence is not before StartDate, so that month comes
                        // first, and 1 otherwise. Later passes use Interval.
                        int intervalValue = 1;
                        if (currentMonth >= localDate)
                        {
                            intervalValue--;
                        }

                        var count = 0;

                        while (true)
                        {
                            localDate = localDate.AddDays(-localDate.Day + 1).AddMonths(intervalValue);
                            // Aligns the first of the month to the target weekday. A Sunday target
                            // moves to the next Sunday; a start past any other target moves to the
                            // next Monday. After either step the weekday is never past the target,
                            // so the absolute difference below equals the forward distance.
                            if ((int)DaysOfWeek.GetSelectedDays().Single() == 0 && (int)localDate.DayOfWeek > 0)
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek);
                            }
                            else if ((int)localDate.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek + 1);
                            }

                            localDate = localDate.AddDays(Math.Abs((int)localDate.DayOfWeek - (int)DaysOfWeek.GetSelectedDays().Single()));
                            // Same nth or last step as for the first month. For Last,
                            // lastDayOfCurrentMonth is derived as above from a day no later than
                            // the 7th.
                            if (occurenceOfDayInMonth != null)
                            {
                                for (int i2 = 1; i2 < occurenceOfDayInMonth; i2++)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);
                                }
                            }
                            else
                            {
                                var firstDayOfNextMonth = localDate.AddMonths(1);
                                var lastDayOfCurrentMonth = firstDayOfNextMonth.AddDays(-localDate.Day);
                                while (localDate <= lastDayOfCurrentMonth)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                if (localDate > lastDayOfCurrentMonth)
                                {
                                    localDate = localDate.AddDays(-DAYS_OF_WEEK_COUNT);
                                }
                            }

                            intervalValue = Interval.Value;
                            count++;

                            // The limit is checked after the yield, so at least one date is
                            // produced even with a limit of 0. This branch never reads EndDate.
                            yield return localDate;
                            if (MaxOccurrences != null && count >= MaxOccurrences.Value)
                            {
                                yield break;
                            }
                        }
                    }

                    {
                        // Day-of-month branch. localDate moves within StartDate's month to
                        // DayOfMonth by AddDays, so a DayOfMonth past the month's length lands in
                        // the next month.
                        var localDate = StartDate.Value;

                        var intervalValue = 1;

                        var i = 0;

                        localDate = localDate.AddDays(-localDate.Day + DayOfMonth.Value);
                        if (localDate >= StartDate.Value)
                        {
                            intervalValue--;
                        }

                        while (true)
                        {
                            // The first step adds no month when DayOfMonth is not before
                            // StartDate, so that date in StartDate's own month is returned;
                            // otherwise it adds a whole month.
                            localDate = localDate.AddMonths(intervalValue);
                            intervalValue = Interval.Value;

                            // The month step may clamp the day to a shorter month's end. While the
                            // day falls short of DayOfMonth, the loop adds Interval more months
                            // and walks to the end of that month, so months too short for
                            // DayOfMonth are skipped. Example: DayOfMonth 31, Interval 1, previous
                            // date the 31st of a month followed by a 30-day month. The step gives
                            // day 30, the loop moves to day 30 of the next month and walks to its
                            // last day, the 31st.
                            while (localDate.Day < DayOfMonth.Value)
                            {
                                localDate = localDate.AddMonths(intervalValue);

                                while (localDate.Month == localDate.AddDays(1).Month)
                                {
                                    localDate = localDate.AddDays(1);
                                }
                            }

                            // The counter includes the returned date; the limit is checked after
                            // the yield, and EndDate is never read.
                            i++;

                            yield return localDate;
                            if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                            {
                                yield break;
                            }
                        }
                    }

                case RecurrenceFrequency.Yearly:
                    if (OccurrenceOfDayInMonth != null && OccurrenceOfDayInMonth != Dalritor.Common.OccurrenceOfDayInMonth.None)
                    {
                        var occurenceOfDayInMonth = GetOccurenceOfDayInMonth();

                        var localDate = StartDate.Value;

                        // Whole years to add to StartDate before the first pass. It is one when
                        // StartDate's month is after MonthOfYear, or when StartDate is in
                        // MonthOfYear and that month's occurrence falls before StartDate.
                        var monthShift = 0;

                        if (localDate.Month > MonthOfYear)
                        {
                            monthShift++;
                        }
                        else if (localDate.Month == MonthOfYear)
                        {
                            // Applies the same first-matching-weekday alignment as the monthly
                            // loop, with the Sunday target handled separately, to StartDate's
                            // month.
                            var firstDayOfMonth = localDate.AddDays(-localDate.Day + 1);
                            if ((int)firstDayOfMonth.DayOfWeek > 0 && (int)DaysOfWeek.GetSelectedDays().Single() == 0)
                            {
                                firstDayOfMonth = firstDayOfMonth.AddDays(DAYS_OF_WEEK_COUNT - (int)firstDayOfMonth.DayOfWeek);
                            }
                            else if ((int)firstDayOfMonth.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                            {
                                firstDayOfMonth = firstDayOfMonth.AddDays(DAYS_OF_WEEK_COUNT - (int)firstDayOfMonth.DayOfWeek + 1);
                            }

                            firstDayOfMonth = firstDayOfMonth.AddDays((int)DaysOfWeek.GetSelectedDays().Single() - (int)firstDayOfMonth.DayOfWeek);

                            if (occurenceOfDayInMonth != null)
                            {
                                for (int i = 1; i < occurenceOfDayInMonth; i++)
                                {
                                    firstDayOfMonth = firstDayOfMonth.AddDays(DAYS_OF_WEEK_COUNT);
                                }
                            }
                            else
                            {
                                var firstDayOfNextMonth = firstDayOfMonth.AddMonths(1);
                                var lastDayOfCurrentMonth = firstDayOfNextMonth.AddDays(-firstDayOfMonth.Day);
                                while (firstDayOfMonth <= lastDayOfCurrentMonth)
                                {
                                    firstDayOfMonth = firstDayOfMonth.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                if (firstDayOfMonth > lastDayOfCurrentMonth)
                                {
                                    firstDayOfMonth = firstDayOfMonth.AddDays(-DAYS_OF_WEEK_COUNT);
                                }
                            }

                            if (firstDayOfMonth < localDate)
                            {
                                monthShift++;
                            }
                        }

                        localDate = localDate.AddYears(monthShift);

                        var count = 0;
                        while (true)
                        {
                            // Each pass moves to MonthOfYear in the current year, goes to its
                            // first day, and aligns to the nth or last weekday as in the monthly
                            // branch; it then yields and steps one year.
                            localDate = localDate.AddMonths(MonthOfYear.Value - localDate.Month);
                            localDate = localDate.AddDays(-localDate.Day + 1);
                            if ((int)DaysOfWeek.GetSelectedDays().Single() == 0 && (int)localDate.DayOfWeek > 0)
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek);
                            }
                            else if ((int)localDate.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek + 1);
                            }

                            localDate = localDate.AddDays(Math.Abs((int)localDate.DayOfWeek - (int)DaysOfWeek.GetSelectedDays().Single()));
                            if (occurenceOfDayInMonth != null)
                            {
                                for (int i2 = 1; i2 < occurenceOfDayInMonth; i2++)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);
                                }
                            }
                            else
                            {
                                var firstDayOfNextMonth = localDate.AddMonths(1);
                                var lastDayOfCurrentMonth = firstDayOfNextMonth.AddDays(-localDate.Day);
                                while (localDate <= lastDayOfCurrentMonth)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                if (localDate > lastDayOfCurrentMonth)
                                {
                                    localDate = localDate.AddDays(-DAYS_OF_WEEK_COUNT);
                                }
                            }

                            yield return localDate;

                            localDate = localDate.AddYears(1);
                            count++;
                            // The limit is checked after the yield and the year step; EndDate is
                            // never read.
                            if (MaxOccurrences != null && count >= MaxOccurrences.Value)
                            {
                                yield break;
                            }
                        }
                    }


                    // Yearly by date needs both MonthOfYear and DayOfMonth; with either one null,
                    // nothing is yielded.
                    if (MonthOfYear != null && DayOfMonth != null)
                    {
                        var localDate = StartDate.Value;

                        // A StartDate past the target month and day of its year starts in the next
                        // year. Only month and day are compared, so on the target day itself
                        // StartDate is the first date, whatever its time.
                        if (localDate.Month > MonthOfYear || (localDate.Month == MonthOfYear && localDate.Day > DayOfMonth))
                        {
                            localDate = localDate.AddYears(1);
                        }

                        var i = 0;
                        while (true)
                        {
                            // AddMonths clamps the day to the target month's length, and AddDays
                            // then sets DayOfMonth. When that day does not exist in the year, the
                            // date rolls into the next month and the Day checks below skip it
                            // without counting it. Example: DayOfMonth 29 and MonthOfYear 2 in a
                            // non-leap year. The date becomes the 1st of March, is neither counted
                            // nor yielded, and the next year is tried.
                            localDate = localDate.AddMonths(MonthOfYear.Value - localDate.Month);
                            localDate = localDate.AddDays(DayOfMonth.Value - localDate.Day);
                            if (localDate.Day == DayOfMonth.Value)
                            {
                                i++;
                            }

                            if (localDate.Day == DayOfMonth.Value)
                            {
                                yield return localDate;
                            }

                            localDate = localDate.AddYears(1);
                            // Only counted dates reach the limit; EndDate is never read.
                            if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                            {
                                yield break;
                            }
                        }
                    }

                    // Reached only when MonthOfYear or DayOfMonth is null.
                    break;
            }
        }

        /// <summary>
        /// Maps First to Fourth to 1 to 4. Last, None, null and any other value give null, which
        /// callers handle with their last-weekday loop.
        /// </summary>
        private int? GetOccurenceOfDayInMonth()
        {
            switch (OccurrenceOfDayInMonth)
            {
                case Dalritor.Common.OccurrenceOfDayInMonth.First:
                    return 1;
                case Dalritor.Common.OccurrenceOfDayInMonth.Second:
                    return 2;
                case Dalritor.Common.OccurrenceOfDayInMonth.Third:
                    return 3;
                case Dalritor.Common.OccurrenceOfDayInMonth.Fourth:
                    return 4;
                case Dalritor.Common.OccurrenceOfDayInMonth.Last:
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Clips GetAllDates to the inclusive range. SkipWhile drops leading dates before
        /// beginDateTime, and TakeWhile stops enumerating at the first date after endDateTime. That
        /// stop is what ends the otherwise endless monthly and yearly sequences, and it ends the
        /// result even if later dates would fall back inside the range. The result is lazy and is
        /// recomputed on each enumeration.
        /// </summary>
        public IEnumerable<DateTime> GetDatesWithin(DateTime beginDateTime, DateTime endDateTime)
        {
            return GetAllDates().SkipWhile(d => d < beginDateTime).TakeWhile(d => d <= endDateTime);
        }

        /// <summary>
        /// Passes the entity type and manager straight to RootAdditional; no recurrence value is
        /// set here.
        /// </summary>
        public RecurrenceEntity(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Returns the first occurrence on or after beginDate's calendar day. The result is null
        /// when the limit runs out before then, when the frequency has no case, or when the found
        /// date is after EndDate. Each branch walks from StartDate and counts occurrences itself,
        /// separately from GetAllDates.
        /// </summary>
        public DateTime? GetNextDate(DateTime beginDate)
        {
            // Drops beginDate's time of day, so an occurrence on that day qualifies whatever its
            // time.
            var beginDateWithoutTime = new DateTime(beginDate.Year, beginDate.Month, beginDate.Day);

            DateTime? date = new DateTime?();

            switch (Frequency)
            {
                case RecurrenceFrequency.Daily:
                    {
                        var localDate = StartDate.Value;
                        if (DaysOfWeek.IsEmpty)
                        {
                            // Counts occurrences from 1 at StartDate while stepping Interval days.
                            // If the count reaches MaxOccurrences first, localDate stays on that
                            // last allowed occurrence, which is before beginDate, so the result
                            // stays null. Example: Interval 3, limit 2, beginDate 9 days after
                            // StartDate. The loop stops on the second occurrence, 3 days in, and
                            // no date is returned.
                            for (var i = 1; localDate < beginDateWithoutTime; localDate = localDate.AddDays(Interval.Value))
                            {
                                if (MaxOccurrences.HasValue && i >= MaxOccurrences.Value)
                                {
                                    break;
                                }

                                i++;
                            }
                        }
                        else
                        {
                            // Same walk, but only days whose weekday is selected count toward the
                            // limit.
                            for (var i = 1; localDate < beginDateWithoutTime; localDate = localDate.AddDays(Interval.Value))
                            {
                                if (MaxOccurrences.HasValue && i >= MaxOccurrences.Value)
                                {
                                    break;
                                }

                                if (DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)localDate.DayOfWeek))
                                {
                                    i++;
                                }
                            }

                            // With Interval a multiple of 7 the weekday never changes, so an
                            // unselected weekday would make the while below loop forever. break
                            // here leaves the switch with no result.
                            if (Interval.Value % DAYS_OF_WEEK_COUNT == 0 && !DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)localDate.DayOfWeek))
                            {
                                break;
                            }

                            // Moves on in Interval-day steps to the first candidate whose weekday
                            // is selected.
                            while (!DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)localDate.DayOfWeek))
                            {
                                localDate = localDate.AddDays(Interval.Value);
                            }
                        }

                        if (localDate >= beginDateWithoutTime)
                        {
                            date = localDate;
                        }

                        break;
                    }
                case RecurrenceFrequency.Weekly:
                    {
                        var daysBefore = DAYS_OF_WEEK_COUNT * Interval.Value;

                        // Monday of StartDate's week, keeping StartDate's time of day, as in the
                        // other weekly branches.
                        var weekStart = StartDate.Value.AddDays(-(((int)StartDate.Value.DayOfWeek + 6) % DAYS_OF_WEEK_COUNT));
                        var nextWeek = weekStart.AddDays(DAYS_OF_WEEK_COUNT);

                        var matchDate = StartDate.Value;
                        var localDate = StartDate.Value;

                        // If there is no any day of week in this range, we should set the next range.
                        var containsDayOfWeek = false;
                        for (; localDate < nextWeek; localDate = localDate.AddDays(1))
                        {
                            if (DaysOfWeek.IsEmpty || DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)localDate.DayOfWeek))
                            {
                                containsDayOfWeek = true;
                                break;
                            }
                        }

                        if (!containsDayOfWeek)
                        {
                            weekStart = weekStart.AddDays(DAYS_OF_WEEK_COUNT);
                            nextWeek = weekStart.AddDays(DAYS_OF_WEEK_COUNT);
                        }

                        var i = 0;
                        var breakFromOuterFor = false;

                        while (!breakFromOuterFor)
                        {
                            var breakFromInnerFor = false;

                            // Each block is scanned from its Monday. A matching day becomes
                            // matchDate and is counted, and the first match on or after beginDate
                            // ends both loops. The limit is checked after every day, so once the
                            // count reaches it the search ends with matchDate on the last allowed
                            // occurrence.
                            for (localDate = weekStart; localDate < nextWeek; localDate = localDate.AddDays(1))
                            {
                                if (DaysOfWeek.IsEmpty || DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)localDate.DayOfWeek))
                                {
                                    matchDate = localDate;

                                    i++;
                                    if (matchDate >= beginDateWithoutTime)
                                    {
                                        breakFromOuterFor = true;
                                        break;
                                    }
                                }

                                if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                                {
                                    breakFromInnerFor = true;
                                    break;
                                }
                            }

                            // A stop on the limit leaves the outer loop without stepping to the
                            // next block.
                            if (breakFromInnerFor)
                            {
                                break;
                            }

                            weekStart = weekStart.AddDays(daysBefore);
                            nextWeek = weekStart.AddDays(DAYS_OF_WEEK_COUNT);
                        }

                        // matchDate starts as StartDate and changes only on matching days, so the
                        // weekday test keeps an unselected StartDate from being returned. A
                        // matchDate before beginDate means the limit ran out first.
                        if (matchDate >= beginDateWithoutTime && (DaysOfWeek.IsEmpty || DaysOfWeek.GetSelectedDays().Cast<int>().Contains((int)matchDate.DayOfWeek)))
                        {
                            date = matchDate;
                        }

                        break;
                    }
                case RecurrenceFrequency.Monthly:
                    if (OccurrenceOfDayInMonth != null && OccurrenceOfDayInMonth != Dalritor.Common.OccurrenceOfDayInMonth.None)
                    {
                        // Local copy of the GetOccurenceOfDayInMonth mapping: 1 to 4 for First to
                        // Fourth; null for Last and any other value.
                        int? occurenceOfDayInMonth = null;
                        switch (OccurrenceOfDayInMonth)
                        {
                            case Dalritor.Common.OccurrenceOfDayInMonth.First:
                                occurenceOfDayInMonth = 1;
                                break;
                            case Dalritor.Common.OccurrenceOfDayInMonth.Second:
                                occurenceOfDayInMonth = 2;
                                break;
                            case Dalritor.Common.OccurrenceOfDayInMonth.Third:
                                occurenceOfDayInMonth = 3;
                                break;
                            case Dalritor.Common.OccurrenceOfDayInMonth.Fourth:
                                occurenceOfDayInMonth = 4;
                                break;
                            case Dalritor.Common.OccurrenceOfDayInMonth.Last:
                                occurenceOfDayInMonth = null;
                                break;
                        }

                        var localDate = StartDate.Value;

                        // Finds the first selected weekday of StartDate's month as GetAllDates
                        // does: a start past the target jumps to the next Monday, then the signed
                        // difference is added.
                        var currentMonth = localDate.AddDays(-localDate.Day + 1);

                        if ((int)currentMonth.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                        {
                            currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT - (int)currentMonth.DayOfWeek + 1);
                        }

                        currentMonth = currentMonth.AddDays((int)DaysOfWeek.GetSelectedDays().Single() - (int)currentMonth.DayOfWeek);

                        if (occurenceOfDayInMonth.HasValue)
                        {
                            for (int i = 1; i < occurenceOfDayInMonth;)
                            {
                                currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);

                                i++;
                            }
                        }
                        else
                        {
                            // Last day of currentMonth's month: the same day number a month later,
                            // minus that day number. Weeks are added until the date passes it, and
                            // one week is taken back.
                            var minDateInSameMonth = currentMonth.AddMonths(1).AddDays(-currentMonth.Day);
                            while (currentMonth <= minDateInSameMonth)
                            {
                                currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);
                            }

                            if (currentMonth > minDateInSameMonth)
                            {
                                currentMonth = currentMonth.AddDays(-DAYS_OF_WEEK_COUNT);
                            }
                        }

                        // 0 when the starting month's occurrence is not before StartDate, so the
                        // first pass stays in that month; otherwise the first pass moves one
                        // month. Later passes use Interval.
                        int intervalValue = 1;
                        if (currentMonth >= StartDate.Value)
                        {
                            intervalValue--;
                        }

                        var occurrenceCount = 0;

                        // Each pass computes and counts one month's occurrence with the same steps
                        // as GetAllDates. The walk ends at the first occurrence on or after
                        // beginDate, or when the count reaches the limit. In the latter case the
                        // check after the loop sees a date before beginDate and leaves the result
                        // null.
                        while (true)
                        {
                            localDate = localDate.AddDays(-localDate.Day + 1).AddMonths(intervalValue);
                            if ((int)DaysOfWeek.GetSelectedDays().Single() == 0 && (int)localDate.DayOfWeek > 0)
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek);
                            }
                            else if ((int)localDate.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek + 1);
                            }

                            localDate = localDate.AddDays(Math.Abs((int)localDate.DayOfWeek - (int)DaysOfWeek.GetSelectedDays().Single()));
                            if (occurenceOfDayInMonth.HasValue)
                            {
                                for (int i4 = 1; i4 < occurenceOfDayInMonth;)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);

                                    i4++;
                                }
                            }
                            else
                            {
                                var minDateInSameMonth = localDate.AddMonths(1).AddDays(-localDate.Day);
                                while (localDate <= minDateInSameMonth)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                if (localDate > minDateInSameMonth)
                                {
                                    localDate = localDate.AddDays(-DAYS_OF_WEEK_COUNT);
                                }
                            }

                            intervalValue = Interval.Value;

                            occurrenceCount++;

                            if (localDate >= beginDateWithoutTime)
                            {
                                break;
                            }

                            if (MaxOccurrences != null && occurrenceCount >= MaxOccurrences.Value)
                            {
                                break;
                            }
                        }

                        if (localDate >= beginDateWithoutTime)
                        {
                            date = localDate;
                        }

                        break;
                    }
                    else
                    {
                        // Day-of-month walk matching GetAllDates. It ends at the first date on or
                        // after beginDate or when the limit is reached.
                        var localDate = StartDate.Value;

                        var intervalValue = 1;

                        var i = 0;

                        localDate = localDate.AddDays(-localDate.Day + DayOfMonth.Value);
                        if (localDate >= StartDate.Value)
                        {
                            intervalValue--;
                        }
                        while (true)
                        {
                            localDate = localDate.AddMonths(intervalValue);
                            intervalValue = Interval.Value;

                            while (localDate.Day < DayOfMonth.Value)
                            {
                                localDate = localDate.AddMonths(intervalValue);

                                while (localDate.Month == localDate.AddDays(1).Month)
                                {
                                    localDate = localDate.AddDays(1);
                                }
                            }

                            i++;

                            if (localDate >= beginDateWithoutTime)
                            {
                                break;
                            }

                            if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                            {
                                break;
                            }
                        }

                        if (localDate >= beginDateWithoutTime)
                        {
                            date = localDate;
                        }

                        break;
                    }

                case RecurrenceFrequency.Yearly:
                    if (OccurrenceOfDayInMonth != null && OccurrenceOfDayInMonth != Dalritor.Common.OccurrenceOfDayInMonth.None)
                    {
                        int? occurenceOfDayInMonth = GetOccurenceOfDayInMonth();

                        var localDate = StartDate.Value;

                        // Whole years added to StartDate before the first pass, decided as in
                        // GetAllDates.
                        var numberOfMonthShift = 0;
                        if (localDate.Month > MonthOfYear)
                        {
                            numberOfMonthShift++;
                        }
                        else if (localDate.Month == MonthOfYear)
                        {
                            var currentMonth = localDate.AddDays(-localDate.Day + 1);
                            if ((int)currentMonth.DayOfWeek > 0 && (int)DaysOfWeek.GetSelectedDays().Single() == 0)
                            {
                                currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT - (int)currentMonth.DayOfWeek);
                            }
                            else if ((int)currentMonth.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                            {
                                currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT - (int)currentMonth.DayOfWeek + 1);
                            }

                            currentMonth = currentMonth.AddDays((int)DaysOfWeek.GetSelectedDays().Single() - (int)currentMonth.DayOfWeek);

                            if (occurenceOfDayInMonth.HasValue)
                            {
                                for (int i = 1; i < occurenceOfDayInMonth;)
                                {
                                    currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);

                                    i++;
                                }
                            }
                            else
                            {
                                var minDateInSameMonth = currentMonth.AddMonths(1).AddDays(-currentMonth.Day);
                                while (currentMonth <= minDateInSameMonth)
                                {
                                    currentMonth = currentMonth.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                if (currentMonth > minDateInSameMonth)
                                {
                                    currentMonth = currentMonth.AddDays(-DAYS_OF_WEEK_COUNT);
                                }
                            }

                            if (currentMonth < localDate)
                            {
                                numberOfMonthShift++;
                            }
                        }

                        localDate = localDate.AddYears(numberOfMonthShift);

                        // The counter starts at 1 because each pass's candidate is counted before
                        // the checks; the year step and increment follow only when the walk goes
                        // on. Example: limit 2 and beginDate three years after the first
                        // occurrence. The first pass fails the date test with count 1, the second
                        // fails with count 2 and ends the walk, and no date is returned.
                        var count = 1;
                        while (true)
                        {
                            localDate = localDate.AddMonths(MonthOfYear.Value - localDate.Month);
                            localDate = localDate.AddDays(-localDate.Day + 1);
                            if ((int)DaysOfWeek.GetSelectedDays().Single() == 0 && (int)localDate.DayOfWeek > 0)
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek);
                            }
                            else if ((int)localDate.DayOfWeek > (int)DaysOfWeek.GetSelectedDays().Single())
                            {
                                localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT - (int)localDate.DayOfWeek + 1);
                            }

                            localDate = localDate.AddDays(Math.Abs((int)localDate.DayOfWeek - (int)DaysOfWeek.GetSelectedDays().Single()));

                            if (occurenceOfDayInMonth.HasValue)
                            {
                                for (int i2 = 1; i2 < occurenceOfDayInMonth;)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);

                                    i2++;
                                }
                            }
                            else
                            {
                                var minDateInSameMonth = localDate.AddMonths(1).AddDays(-localDate.Day);
                                while (localDate <= minDateInSameMonth)
                                {
                                    localDate = localDate.AddDays(DAYS_OF_WEEK_COUNT);
                                }

                                if (localDate > minDateInSameMonth)
                                {
                                    localDate = localDate.AddDays(-DAYS_OF_WEEK_COUNT);
                                }
                            }

                            if (localDate >= beginDateWithoutTime)
                            {
                                break;
                            }

                            if (MaxOccurrences != null && count >= MaxOccurrences.Value)
                            {
                                break;
                            }

                            localDate = localDate.AddYears(1);
                            count++;
                        }

                        if (localDate >= beginDateWithoutTime)
                        {
                            date = localDate;
                        }

                        break;
                    }

                    {
                        // Yearly by date. The loop reads MonthOfYear and DayOfMonth through
                        // .Value, so both must be set. The first year is chosen as in GetAllDates.
                        var localDate = StartDate.Value;

                        if (localDate.Month > MonthOfYear || (localDate.Month == MonthOfYear && localDate.Day > DayOfMonth))
                        {
                            localDate = localDate.AddYears(1);
                        }

                        var i = 0;
                        while (true)
                        {
                            localDate = localDate.AddMonths(MonthOfYear.Value - localDate.Month);
                            localDate = localDate.AddDays(DayOfMonth.Value - localDate.Day);
                            // A day that does not exist in that year rolls into the next month and
                            // is neither counted nor accepted, as in GetAllDates.
                            if (localDate.Day == DayOfMonth)
                            {
                                i++;
                            }

                            // A result must fall on or after beginDate and carry DayOfMonth; the
                            // limit counts only such existing dates.
                            if (localDate >= beginDateWithoutTime && localDate.Day == DayOfMonth)
                            {
                                break;
                            }

                            if (MaxOccurrences != null && i >= MaxOccurrences.Value)
                            {
                                break;
                            }

                            localDate = localDate.AddYears(1);
                        }

                        // Repeats the acceptance test because the loop can also end on the limit
                        // with a date that fails it.
                        if (localDate >= beginDateWithoutTime && localDate.Day == DayOfMonth)
                        {
                            date = localDate;
                        }

                        break;
                    }
            }

            // A null date compares as false here and is returned as null anyway. A date after
            // EndDate, even only by time of day, gives null.
            if (EndDate.HasValue && date > EndDate.Value)
            {
                return null;
            }

            return date;
        }
    }
}
