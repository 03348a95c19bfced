/*
 * Lets a string property that holds "True" or "False" be edited as a closed list. ConvertTo shows
 * the localized true or false text from Resources, and ConvertFrom maps the chosen text back to
 * the invariant bool string, so the stored value holds invariant text.
 */
using Dalritor.Common.Resource.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;


namespace Dalritor.Core.DataStruct.Converters
{
    public class BooleanStringTypeConverter : StringConverter
    {
        /// <summary>
        /// Exclusive means only the two standard values are offered, with no free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(
            ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(
                new List<string>(
                    2) { bool.TrueString, bool.FalseString });
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context, CultureInfo culture,
            object value)
        {
            // The value must be a string; any other type throws InvalidCastException. Text that
            // matches neither localized value, such as a typo, gives "False".
            if (value == null) return null;
            string str = (string)value;
            if (str == Resources.BooleanConverter_TrueValue)
            {
                return bool.TrueString;
            }
            if (str == Resources.BooleanConverter_FalseValue)
            {
                return bool.FalseString;
            }
            return bool.FalseString;
        }

        public override object ConvertTo(
            ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (value == null) return null;
            // destinationType is ignored. Only an exact "True" maps to the true text; any other
            // string shows the false text.
            return (string)value == bool.TrueString
                ? Resources.BooleanConverter_TrueValue
                : Resources.BooleanConverter_FalseValue;
        }
    }
}
