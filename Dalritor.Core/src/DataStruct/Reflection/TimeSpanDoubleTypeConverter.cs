/*
 * Formats a TimeSpan as localized text naming only the units that matter. It picks a resource
 * pattern according to which of days, hours, minutes and seconds are zero. A negative span gets a
 * "- " prefix and absolute unit values. Milliseconds are ignored, so a span under one second gives
 * the empty-span text.
 */
using System;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.DataStruct.Reflection
{
	public class TimeSpanDoubleTypeConverter
	{
		public static string ConvertTo(TimeSpan value)
		{
			if (value.Days == 0 && value.Hours == 0 && value.Minutes == 0 && value.Seconds == 0)
				return Resources.TimeSpan_Empty;

			string sign = string.Empty;
			// Components of a negative TimeSpan are negative too, e.g. -90 s has Minutes -1 and
			// Seconds -30, hence the separate sign and Math.Abs below.
			if (value.TotalSeconds < 0)
				sign = "- ";

			if (value.Days == 0 && value.Hours == 0 && value.Minutes == 0 && value.Seconds != 0)//-only seconds
				return string.Format(Resources.TimeSpan_Sec, sign, Math.Abs(value.Seconds));
			if (value.Days == 0 && value.Hours == 0 && value.Minutes != 0 && value.Seconds == 0)//-only minutes
				return string.Format(Resources.TimeSpan_Min, sign, Math.Abs(value.Minutes));
			if (value.Days == 0 && value.Hours != 0 && value.Minutes == 0 && value.Seconds == 0)//-only hours
				return string.Format(Resources.TimeSpan_Hour, sign, Math.Abs(value.Hours));
			if (value.Days != 0 && value.Hours == 0 && value.Minutes == 0 && value.Seconds == 0)//-only days
				return string.Format(Resources.TimeSpan_Day, sign, Math.Abs(value.Days));
			
			// Here minutes and seconds are both nonzero, e.g. 90 s gives 1 minute 30 seconds.
			if (value.Days == 0 && value.Hours == 0 && value.Minutes != 0)// min sec
				return string.Format(Resources.TimeSpan_MinSec, sign, Math.Abs(value.Minutes), Math.Abs(value.Seconds));
			// Hours-only returned earlier, so minutes are nonzero here, e.g. 2 h 15 min.
			if (value.Days == 0 && value.Hours != 0 && value.Seconds == 0)// hour min
				return string.Format(Resources.TimeSpan_HourMin, sign, Math.Abs(value.Hours), Math.Abs(value.Minutes));
			if (value.Days == 0 && value.Hours != 0)// hour min sec
				return string.Format(Resources.TimeSpan_HourMinSec, sign, Math.Abs(value.Hours), Math.Abs(value.Minutes), Math.Abs(value.Seconds));
			// Days with hours only; for 1 d 0 h 5 min the next branch applies and prints 0 hours,
			// and nonzero seconds always reach the full pattern.
			if (value.Days != 0 && value.Minutes == 0 && value.Seconds == 0)// day hour
				return string.Format(Resources.TimeSpan_DayHour, sign, Math.Abs(value.Days), Math.Abs(value.Hours));
			if (value.Days != 0 && value.Seconds == 0)// day hour minutes
				return string.Format(Resources.TimeSpan_DayHourMin, sign, Math.Abs(value.Days), Math.Abs(value.Hours), Math.Abs(value.Minutes));
			
			return string.Format(Resources.TimeSpan_DayHourMinSec, sign, Math.Abs(value.Days), Math.Abs(value.Hours), Math.Abs(value.Minutes), Math.Abs(value.Seconds));// day hour minutes seconds			
		}
	}
}
