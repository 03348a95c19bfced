/*
 * Type converter that renders booleans as localized true/false resource strings and parses text
 * back to bool. Parsing accepts, ignoring case, the localized true/false words,
 * bool.TrueString/FalseString and the localized yes/no words. Null or empty input yields null, and
 * anything else throws FormatException. The instance ConvertTo ignores context, culture and
 * destination type and defers to the static ConvertTo.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Exceptions;

namespace Dalritor.Core.DataStruct.Reflection
{
	public class BooleanTypeConverter : BooleanConverter
	{
		/// <summary>
		/// Shared instance; the converter keeps no per-instance state.
		/// </summary>
		public static readonly BooleanTypeConverter Instance = new BooleanTypeConverter();

		private static readonly string _trueString = Resources.BooleanConverter_TrueValue;
		private static readonly string _falseString = Resources.BooleanConverter_FalseValue;

		public static readonly string YesString = Resources.BooleanConverter_YesValue;
		public static readonly string NoString = Resources.BooleanConverter_NoValue;

		#region Overrides of TypeConverter

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return ConvertTo(value);
		}

		public static string ConvertTo(object value)
		{
			// Null stays null, and non-bool values fall back to their own ToString.
			if (value == null)
				return null;
			if (value is bool)
				return (bool)value ? _trueString : _falseString;
			return value.ToString();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null)
				return null;

			string str = value.ToString();
			if (string.IsNullOrEmpty(str))
				return null;

			string upperValue = (str.ToUpper());

			// Both sides are uppercased, so "TRUE", "True" and "true" all give true.
			if ((upperValue == _trueString.ToUpper() || upperValue == bool.TrueString.ToUpper() || upperValue == YesString.ToUpper()))
				return true;

			if ((upperValue == _falseString.ToUpper() || upperValue == bool.FalseString.ToUpper() || upperValue == NoString.ToUpper()))
				return false;

			throw new FormatException(string.Format(Exceptions.Exceptions.BooleanConverterMessage, value));
		}

		#endregion
	}
}
