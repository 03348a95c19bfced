/*
 * DateTimeConverter variant that formats values with DateTime.ToString for the given culture and
 * ignores the destination type. Null gives null both ways, and ConvertFrom also maps an empty
 * string to null before the base parser runs.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Dalritor.Core.DataStruct.Reflection
{
	public class DateTimeTypeConverter : DateTimeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;
			return ((DateTime)value).ToString(culture);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null || value is string && string.IsNullOrEmpty((string)value))
				return null;
			return base.ConvertFrom(context, culture, value);
		}
	}
}
