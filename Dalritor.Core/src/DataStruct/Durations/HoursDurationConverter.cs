/*
 * Lets TypeConverter-based code, such as property editors, turn an HoursDuration into its display
 * string and parse edit text back into one; any other source value or destination type is passed
 * to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.DataStruct.Durations
{
    /// <summary>
    /// Преобразует часовую длительность в строку и обратно ("8,30" - 8 ч 30 мин).
    /// </summary>
    public class HoursDurationConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Text that cannot be parsed gives null.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return HoursDuration.MaybeParseEditDisplayValue(text);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only string output from an HoursDuration is handled here; any other value or
            // destination type falls through to the base converter.
            if (destinationType == typeof(string) && value is HoursDuration duration)
                return duration.GetDisplayValue();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
