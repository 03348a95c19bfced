/*
 * Lets a property grid edit a CultureInfo setting as a fixed drop-down: the choices are the
 * cultures CultureInfoHelper finds installed, each culture is shown by its NativeName, and a
 * chosen string is mapped back to a culture by that native name.
 */
using System.ComponentModel;
using System.Linq;
using System.Globalization;

namespace Dalritor.Core.Common
{
	public class CustomCultureInfoTypeConverter : TypeConverter
	{
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(CultureInfoHelper.GetCultureInfos().ToList());
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			// Claims every source type, but only strings are converted here; other values are
			// handed to the base converter.
			return true;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var cultureNativeName = value as string;
			if (cultureNativeName == null) return base.ConvertFrom(context, culture, value);

			// A name that matches no candidate becomes InvariantCulture rather than failing.
			return CultureInfoHelper.GetCultureInfoByNativeName(cultureNativeName);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			var cultureInfo = value as CultureInfo;
			if (cultureInfo == null) return base.ConvertTo(context, culture, value, destinationType);

			return (cultureInfo).NativeName;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive values make the grid offer only the listed cultures, with no free text
			// entry.
			return true;
		}
	}
}
