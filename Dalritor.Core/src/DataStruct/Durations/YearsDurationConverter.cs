using System;
using System.ComponentModel;
using System.Globalization;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.DataStruct.Durations
{
    /// <summary>
    /// Преобразует длительность в годах, месяцах и днях в строку и обратно ("1;2;3" - 1 год 2 месяца 3 дня).
    /// </summary>
    public class YearsDurationConverter : TypeConverter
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
                return YearsDuration.MaybeParse(text);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is YearsDuration duration)
                return duration.GetDisplayValue();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
