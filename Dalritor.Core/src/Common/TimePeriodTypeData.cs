/*
 * Pairs each period type with its localized display name and does date arithmetic for those
 * periods. TimePeriodTypes.Items is the single list that the name lookups search in both
 * directions. The date methods turn a period type into ranges: an inclusive end for a given start,
 * a rolling range that ends today, and the ranges just before and after a given start. For All and
 * for unhandled values, the range methods give null dates and GetEndDate gives the start back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// One selectable period: its enum value plus the text shown for it, which ToString returns, so
    /// a list that displays the object shows that text.
    /// </summary>
    public class TimePeriodTypeData
    {
        public TimePeriodTypeData(TimePeriodTypeEnum timePeriodType, string timePeriodTypeName)
        {
            TimePeriodType = timePeriodType;
            TimePeriodTypeName = timePeriodTypeName;
        }

        public TimePeriodTypeEnum TimePeriodType { get; set; }
        public string TimePeriodTypeName { get; set; }

        public override string ToString()
        {
            return TimePeriodTypeName;
        }
    }

    public static class TimePeriodTypes
    {
        /// <summary>
        /// A new list is built on each read, so the names come from the resources as they stand at
        /// that moment, and a caller that changes its list does not affect other callers.
        /// </summary>
        public static List<TimePeriodTypeData> Items
        {
            get
            {
                return new List<TimePeriodTypeData>
                           {
                               new TimePeriodTypeData(TimePeriodTypeEnum.Month,
                                                      Resources.ModelName_TimePeriodEnum_Month),
                               new TimePeriodTypeData(TimePeriodTypeEnum.Quarter,
                                                      Resources.ModelName_TimePeriodEnum_Quater),
                               new TimePeriodTypeData(TimePeriodTypeEnum.HalfYear,
                                                      Resources.ModelName_TimePeriodEnum_HalfYear),
                               new TimePeriodTypeData(TimePeriodTypeEnum.Year,
                                                      Resources.ModelName_TimePeriodEnum_Year),
                               new TimePeriodTypeData(TimePeriodTypeEnum.All, Resources.ModelName_TimePeriodEnum_All)
                           };
            }
        }

        /// <summary>
        /// Falls back to the enum's own name when no item matches; SingleOrDefault would throw if
        /// two items shared a value.
        /// </summary>
        public static string GetPeriodDescription(TimePeriodTypeEnum periodType)
        {
            TimePeriodTypeData value = Items.SingleOrDefault(item => item.TimePeriodType == periodType);
            if (value != null)
                return value.TimePeriodTypeName;
            return periodType.ToString();
        }

        /// <summary>
        /// Reverse lookup by exact, case-sensitive display name. On no match, result is set to All
        /// and false is returned. Two items sharing a name would make SingleOrDefault throw.
        /// </summary>
        public static bool TryGetPeriod(string description, out TimePeriodTypeEnum result)
        {
            TimePeriodTypeData value = Items.SingleOrDefault(item => item.TimePeriodTypeName == description);
            if (value == null)
            {
                result = TimePeriodTypeEnum.All;
                return false;
            }
            result = value.TimePeriodType;
            return true;
        }

        /// <summary>
        /// Gives the inclusive end of a period that begins at startDate: one period later, less one
        /// millisecond. Example: 1 Jan 00:00 with Quarter gives 31 Mar 23:59:59.999. All and any
        /// other value return startDate unchanged.
        /// </summary>
        public static DateTime GetEndDate(DateTime startDate, TimePeriodTypeEnum timePeriod)
        {
            DateTime result = startDate;
            switch (timePeriod)
            {
                case TimePeriodTypeEnum.Month:
                    result = startDate.AddMonths(1).AddMilliseconds(-1);
                    break;
                case TimePeriodTypeEnum.Quarter:
                    result = startDate.AddMonths(3).AddMilliseconds(-1);
                    break;
                case TimePeriodTypeEnum.HalfYear:
                    result = startDate.AddMonths(6).AddMilliseconds(-1);
                    break;
                case TimePeriodTypeEnum.Year:
                    result = startDate.AddYears(1).AddMilliseconds(-1);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds a rolling range that ends at the last millisecond of today and starts one
        /// millisecond after the same moment one period earlier. Example: with today 15 Mar, Month
        /// gives 16 Feb 00:00:00 to 15 Mar 23:59:59.999. All and unhandled values give null for
        /// both dates.
        /// </summary>
        public static void GetPeriodDates(TimePeriodTypeEnum timePeriod, out DateTime? startDate, out DateTime? endDate)
        {
            switch (timePeriod)
            {
                case TimePeriodTypeEnum.Month:
                    endDate = DateTime.Today.AddDays(1).AddMilliseconds(-1);
                    startDate = endDate.Value.AddMonths(-1).AddMilliseconds(+1);
                    break;
                case TimePeriodTypeEnum.Quarter:
                    endDate = DateTime.Today.AddDays(1).AddMilliseconds(-1);
                    startDate = endDate.Value.AddMonths(-3).AddMilliseconds(+1);
                    break;
                case TimePeriodTypeEnum.HalfYear:
                    endDate = DateTime.Today.AddDays(1).AddMilliseconds(-1);
                    startDate = endDate.Value.AddMonths(-6).AddMilliseconds(+1);
                    break;
                case TimePeriodTypeEnum.Year:
                    endDate = DateTime.Today.AddDays(1).AddMilliseconds(-1);
                    startDate = endDate.Value.AddYears(-1).AddMilliseconds(+1);
                    break;
                case TimePeriodTypeEnum.All:
                    endDate = null;
                    startDate = null;
                    break;
                default:
                    endDate = null;
                    startDate = null;
                    break;
            }
        }

        /// <summary>
        /// Gives the period just before periodStartDate. It ends the day before, at the same time
        /// of day as periodStartDate rather than at the last millisecond as in GetEndDate, and it
        /// starts one period before periodStartDate. Example: Quarter from 1 Apr gives 1 Jan to 31
        /// Mar.
        /// </summary>
        public static void GetPreviousPeriodDates(DateTime periodStartDate, TimePeriodTypeEnum periodType,
                                                  out DateTime? previousStartDate, out DateTime? previousEndDate)
        {
            switch (periodType)
            {
                case TimePeriodTypeEnum.Month:
                    previousEndDate = periodStartDate.AddDays(-1);
                    // Counting back from periodStartDate keeps a start on the 1st on the 1st.
                    // Example: start 1 May gives 1 Apr.
                    previousStartDate = periodStartDate.AddMonths(-1);
                    break;
                case TimePeriodTypeEnum.Quarter:
                    previousEndDate = periodStartDate.AddDays(-1);
                    previousStartDate = periodStartDate.AddMonths(-3);
                    break;
                case TimePeriodTypeEnum.HalfYear:
                    previousEndDate = periodStartDate.AddDays(-1);
                    previousStartDate = periodStartDate.AddMonths(-6);
                    break;
                case TimePeriodTypeEnum.Year:
                    previousEndDate = periodStartDate.AddDays(-1);
                    previousStartDate = periodStartDate.AddYears(-1);
                    break;
                case TimePeriodTypeEnum.All:
                    previousStartDate = null;
                    previousEndDate = null;
                    break;
                default:
                    previousStartDate = null;
                    previousEndDate = null;
                    break;
            }
        }

        /// <summary>
        /// Gives the period right after the one starting at periodStartDate: it starts one period
        /// later and ends one day before the period after that. Example: Month from 1 Jan gives 1
        /// Feb to 28 or 29 Feb. AddMonths clamps to the end of the month, so a start on 31 Jan
        /// gives 28 Feb to 27 Mar in a common year.
        /// </summary>
        public static void GetNextPeriodDates(DateTime periodStartDate, TimePeriodTypeEnum periodType,
                                              out DateTime? nextStartDate, out DateTime? nextEndDate)
        {
            switch (periodType)
            {
                case TimePeriodTypeEnum.Month:
                    nextStartDate = periodStartDate.AddMonths(+1);
                    nextEndDate = nextStartDate.Value.AddMonths(+1).AddDays(-1);
                    break;
                case TimePeriodTypeEnum.Quarter:
                    nextStartDate = periodStartDate.AddMonths(+3);
                    nextEndDate = nextStartDate.Value.AddMonths(+3).AddDays(-1);
                    break;
                case TimePeriodTypeEnum.HalfYear:
                    nextStartDate = periodStartDate.AddMonths(+6);
                    nextEndDate = nextStartDate.Value.AddMonths(+6).AddDays(-1);
                    break;
                case TimePeriodTypeEnum.Year:
                    nextStartDate = periodStartDate.AddYears(+1);
                    nextEndDate = nextStartDate.Value.AddYears(+1).AddDays(-1);
                    break;
                case TimePeriodTypeEnum.All:
                    nextStartDate = null;
                    nextEndDate = null;
                    break;
                default:
                    nextStartDate = null;
                    nextEndDate = null;
                    break;
            }
        }
    }
}
