/*
 * Checks the dates a recurrence rule produces for weekly and monthly repetition. CreateRule builds
 * a model holding the value types the rule's properties need, a week schedule type with one
 * Boolean per DayOfWeek name, and the recurrence type with its dates, counts, frequency,
 * day-of-month options and days of week. It then creates one empty schedule and one empty rule
 * from these types. Each test fills in the rule, attaches the schedule and compares GetAllDates,
 * GetEndDate and, for the monthly case, GetNextDate with dates worked out by hand.
 */
using System;
using System.Linq;
using Dalritor.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Xunit;

namespace Dalritor.Tests.Core
{
    /// <summary>
    /// The recurrence rule of events and schedules, over a small model built in memory.
    /// </summary>
    public class RecurrenceEntityTests
    {
        /// <summary>
        /// Returns the rule and, through the out parameter, a separate week schedule; the caller
        /// switches days on in the schedule and assigns it to DaysOfWeek itself.
        /// </summary>
        private static RecurrenceEntity CreateRule(out WeekScheduleEntity days)
        {
            var model = new Model(null, null, null);
            foreach (var type in new[] { typeof(int), typeof(bool), typeof(DateTime), typeof(RecurrenceFrequency), typeof(OccurrenceOfDayInMonth) })
                model.AddEntityType(new ValueEntityType(model, type.Name, type));
            var week = new ReferenceModelEntityType(WeekScheduleEntity.Type);
            model.AddEntityType(week);
            // The day properties take the DayOfWeek names, Sunday through Saturday, and each is of
            // the Boolean value type.
            foreach (var day in Enum.GetNames(typeof(DayOfWeek)))
                week.AddProperty(day, model.GetEntityType(typeof(bool).Name), model.GetMaxMemberIdAndIncrement());
            var recurrence = new ReferenceModelEntityType(RecurrenceEntity.Type);
            model.AddEntityType(recurrence);
            foreach (var name in new[] { RecurrenceEntity.PropertyName.StartDate, RecurrenceEntity.PropertyName.EndDate })
                recurrence.AddProperty(name, model.GetEntityType(typeof(DateTime).Name), model.GetMaxMemberIdAndIncrement());
            foreach (var name in new[] { RecurrenceEntity.PropertyName.MaxOccurrences, RecurrenceEntity.PropertyName.Interval, RecurrenceEntity.PropertyName.DayOfMonth })
                recurrence.AddProperty(name, model.GetEntityType(typeof(int).Name), model.GetMaxMemberIdAndIncrement());
            recurrence.AddProperty(RecurrenceEntity.PropertyName.Frequency, model.GetEntityType(typeof(RecurrenceFrequency).Name), model.GetMaxMemberIdAndIncrement());
            recurrence.AddProperty(RecurrenceEntity.PropertyName.OccurrenceOfDayInMonth, model.GetEntityType(typeof(OccurrenceOfDayInMonth).Name), model.GetMaxMemberIdAndIncrement());
            recurrence.AddProperty(RecurrenceEntity.PropertyName.DaysOfWeek, week, model.GetMaxMemberIdAndIncrement());

            days = (WeekScheduleEntity)new EmbeddedEntityCreator<WeekScheduleEntity>(model).CreateEntity(week, null);
            return (RecurrenceEntity)new EmbeddedEntityCreator<RecurrenceEntity>(model).CreateEntity(recurrence, null);
        }

        [Fact]
        public void WeeklyEndDateIsTheLastOccurrence()
        {
            var rule = CreateRule(out var days);
            // Only Monday is switched on in the schedule.
            days.Monday = true;
            // Every week on Monday, twice, from Wednesday 3 January 2024: 8 and 15 January.
            rule.StartDate = new DateTime(2024, 1, 3);
            rule.Frequency = RecurrenceFrequency.Weekly;
            rule.Interval = 1;
            rule.MaxOccurrences = 2;
            rule.DaysOfWeek = days;

            // Worked example: 3 January 2024 is a Wednesday, so the first Monday on or after it is
            // 8 January and the next, one week later, is 15 January. MaxOccurrences 2 stops the
            // list there, so the end date is the second of the two.
            Assert.Equal(new[] { new DateTime(2024, 1, 8), new DateTime(2024, 1, 15) }, rule.GetAllDates().ToArray());
            Assert.Equal(new DateTime(2024, 1, 15), rule.GetEndDate());
        }

        [Fact]
        public void MonthlyByDayStartsInTheStartMonthWhenTheDayIsStillAhead()
        {
            var rule = CreateRule(out var days);
            // The 15th of every month, twice, from 10 March 2024: 15 March and 15 April.
            rule.StartDate = new DateTime(2024, 3, 10);
            rule.Frequency = RecurrenceFrequency.Monthly;
            rule.Interval = 1;
            rule.DayOfMonth = 15;
            rule.MaxOccurrences = 2;
            rule.DaysOfWeek = days;

            // Worked example: day 15 is still ahead of the start day 10, so the first date falls
            // in March itself. Interval 1 moves on to April for the second date, and
            // MaxOccurrences 2 ends the list.
            Assert.Equal(new[] { new DateTime(2024, 3, 15), new DateTime(2024, 4, 15) }, rule.GetAllDates().ToArray());
            Assert.Equal(new DateTime(2024, 4, 15), rule.GetEndDate());
            // Asked from the start date itself, the next date is the first occurrence, 15 March,
            // not a date in the following month.
            Assert.Equal(new DateTime(2024, 3, 15), rule.GetNextDate(new DateTime(2024, 3, 10)));
        }
    }
}
