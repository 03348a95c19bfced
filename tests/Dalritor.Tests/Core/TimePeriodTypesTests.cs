/*
 * Checks that GetPreviousPeriodDates with the month period, given the first day of a month,
 * returns the whole previous month from its first day to its last.
 */
using System;
using Dalritor.Core.Common;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class TimePeriodTypesTests
    {
        [Fact]
        public void PreviousMonthOfMayStartsOnTheFirstOfApril()
        {
            TimePeriodTypes.GetPreviousPeriodDates(new DateTime(2024, 5, 1), TimePeriodTypeEnum.Month, out var start, out var end);

            Assert.Equal(new DateTime(2024, 4, 1), start);
            Assert.Equal(new DateTime(2024, 4, 30), end);
        }
    }
}
