/*
 * Adds an IDuration to a date and compares two durations field by field.
 */
using System;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Toir.Interfaces.Helpers
{    
    public static class DurationHelper
    {
        public static DateTime AddDuration(this DateTime dateTime, IDuration duration)
        {
            if (duration == null)
            {
                return dateTime;
            }

            // The order matters because AddMonths clamps to the last day of a shorter month, so
            // adding months before days can give a different date than adding days first. A null
            // duration leaves the date unchanged.
            return dateTime
                .AddYears(duration.Years)
                .AddMonths(duration.Months)
                .AddDays(duration.Days)
                .AddHours(duration.Hours)
                .AddMinutes(duration.Minutes)
                .AddSeconds(duration.Seconds);
        }
        public static bool Equals(IDuration x, IDuration y)
        {
            if (x == null)
            {
                throw new ArgumentNullException(nameof(x));
            }

            if (y == null)
            {
                throw new ArgumentNullException(nameof(y));
            }

            // Fields are compared without normalizing, so a duration of 1 day is not equal to one
            // of 24 hours.
            return // ReSharper disable once PossibleNullReferenceException
                x.Years == y.Years && x.Months == y.Months &&
                x.Days == y.Days && x.Hours == y.Hours &&
                x.Minutes == y.Minutes && x.Seconds == y.Seconds;
        }
    }

}
