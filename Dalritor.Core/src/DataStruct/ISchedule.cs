/*
 * Computes upcoming dates from a start date: up to maxDateCount of them, or a single nullable next
 * date.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{

    public interface ISchedule
    {
        IEnumerable<DateTime> GetNextDates(DateTime beginDate, int maxDateCount);
        DateTime? GetNextDate(DateTime beginDate);
    }
}
