using System;

namespace Dalritor.Core.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Наименьшая дата, которую хранит SQL Server (тип datetime)
        /// </summary>
        public static readonly DateTime MinimumDateTimeInDalritor = new DateTime(1753, 1, 1);

        /// <summary>
        /// Наибольшая дата, которую хранит SQL Server (тип datetime)
        /// </summary>
        public static readonly DateTime MaximumDateTimeInDalritor = new DateTime(9999, 12, 31, 23, 59, 59, 997);

        /// <summary>
        /// Более поздняя из двух дат; пустая дата не учитывается
        /// </summary>
        public static DateTime? MaxDateTime(DateTime? first, DateTime? second)
        {
            if (first == null)
            {
                return second;
            }
            if (second == null)
            {
                return first;
            }
            return first.Value > second.Value ? first : second;
        }

        /// <summary>
        /// Compares two times to the second: the milliseconds are dropped, so a time that lost them
        /// on a round trip through the database still equals the original. Two nulls are equal, a
        /// null and a time are not.
        /// </summary>
        public static bool IsEqualWithoutMilliseconds(this DateTime? first, DateTime? second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }
            return first.Value.AddTicks(-(first.Value.Ticks % TimeSpan.TicksPerSecond)) == second.Value.AddTicks(-(second.Value.Ticks % TimeSpan.TicksPerSecond));
        }
    }
}
