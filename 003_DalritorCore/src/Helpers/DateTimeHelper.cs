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
    }
}
