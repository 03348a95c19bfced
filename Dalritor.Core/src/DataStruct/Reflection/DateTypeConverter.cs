/*
 * Date-only converter: it formats with the short date pattern and parses through the base
 * DateTimeConverter, then removes the time of day. Null, and on parsing an empty string, give
 * null.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Dalritor.Core.DataStruct.Reflection
{
	public class DateTypeConverter : DateTimeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;
			return ((DateTime)value).ToShortDateString();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null || value is string && string.IsNullOrEmpty((string)value))
				return null;

			DateTime result = (DateTime)base.ConvertFrom(context, culture, value);

			// Example: 14:37:25 minus 37 minutes, then 25 seconds, then 14 hours gives 00:00:00 on
			// the same date.
			result = result.AddMinutes(-result.Minute);//clear minutes
			result = result.AddSeconds(-result.Second);//clear seconds
			result = result.AddHours(-result.Hour);//clear hours

			return result;
		}
	}
}
