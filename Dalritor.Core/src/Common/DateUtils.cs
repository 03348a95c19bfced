using System;
using System.Linq;

namespace Dalritor.Core.Common
{
    public static class DateUtils
    {
        /// <summary>
        /// Возвращает значение, показывающее является ли определенная дата рабочим днем.
        /// </summary>
        /// <param name="dateTime">Объект типа <see cref="DateTime">DateTime</see>.</param>
        /// <returns>Признак того является ли определенная дата рабочим днем,
        /// т.е. не приходится ли она на субботу или воскресенье.</returns>
        public static bool IsWorkday(DateTime dateTime)
        {
            // Only weekends are excluded; holidays are not considered.
            return dateTime.DayOfWeek != DayOfWeek.Saturday && dateTime.DayOfWeek != DayOfWeek.Sunday;
        }

        /// <summary>
        /// Возвращает количество рабочих дней между датами, отбрасывая время.
        /// </summary>
        /// <param name="from">Дата, с которой начинается расчет.</param>
        /// <param name="to">Дата, на которой заканчивается расчет.</param>
        /// <returns>
        /// Количество рабочих дней между датами без учета времени.
        /// </returns>
        public static Int32 GetWorkdayCountUpper(DateTime from, DateTime to)
        {
            return GetWorkdayCount(from.Date, to.Date);
        }

        /// <summary>
        /// Возвращает количество рабочих дней между датами с учетом долей неполных дней.
        /// </summary>
        /// <param name="from">Дата, с которой начинается расчет.</param>
        /// <param name="to">Дата, на которой заканчивается расчет.</param>
        /// <returns>
        /// Количество рабочих дней между датами, отрицательное, если начальная дата позже конечной.
        /// </returns>
        public static Int32 GetWorkdayCount(DateTime from, DateTime to)
        {
            // The arguments are swapped so the count runs forward, and the sign is restored at the
            // end.
            Int32 sign = 1;

            if (from > to)
            {
                sign = -1;
                DateTime buf = from;
                from = to;
                to = buf;
            }

            // Within one date the span is under a day, so after truncation the result is 0.
            if (from.Date == to.Date)
            {
                if (IsWorkday(from))
                {
                    return (Int32)(sign * ((to - from).TotalDays)); 
                }

                return 0;
            }
            Double from20y;
            // A start time counts the rest of its day (18:00 gives 0.25), and counting resumes at
            // the next midnight. On a weekend the fraction counts 0.
            if (from != from.Date)
            {
                if (IsWorkday(from))
                    from20y = ((from.Date.AddDays(1) - from).TotalDays);
                else from20y = 0;

                from = from.Date.AddDays(1);
            }
            else from20y = 0;

            Double to20y;
            // The end's time of day counts as its share, so 06:00 gives 0.25.
            if (to != to.Date)
            {
                if (IsWorkday(to))
                    to20y = ((to - to.Date).TotalDays);
                else to20y = 0;

                to = to.Date;
            }
            else to20y = 0;

            Double middleDays = 0;

            // Counts whole days from the start up to, but not including, the end date.
            while (from < to)
            {
                if (IsWorkday(from))
                {
                    middleDays++;
                }
                from = from.AddDays(1);
            }

            // The sum is truncated toward zero. Monday 12:00 to Wednesday 12:00 gives 0.5 + 1 +
            // 0.5 = 2.
            return (Int32)(sign * (from20y + middleDays + to20y));
        }

        public static DateTime AddWorkdays(DateTime from, double days)
        {
            if (days == 0) return from;
            int signum = Math.Sign(days);
            if (signum == 0) return from;
            days = Math.Abs(days);

            // A day is used up only when leaving a workday. Friday 09:00 plus 1 reaches Saturday
            // 09:00, and the loop below moves it on to Monday 09:00. Monday minus 1 gives Friday.
            while (days >= 1)
            {
                if (IsWorkday(from)) days--;
                from = from.AddDays(signum);
            }

            // The fraction is added as calendar time. A result on a weekend moves further in the
            // same direction and keeps its time of day.
            from = from.AddDays(days * signum); //Добавили к дате дробную часть дней.
            while (!IsWorkday(from)) from = from.AddDays(signum);

            return from;
        }
    }
}
