// Stand-in for CronExpressionDescriptor.Options (CronExpressionDescriptor package, not served here):
// how a cron expression is read and described.
namespace CronExpressionDescriptor
{
    public class Options
    {
        /// <summary>Times as 14:30 rather than 02:30 PM.</summary>
        public bool Use24HourTimeFormat { get; set; }

        /// <summary>Day-of-week numbers count from 0 for Sunday (else from 1 for Sunday, as Quartz does).</summary>
        public bool DayOfWeekStartIndexZero { get; set; } = true;
    }
}
