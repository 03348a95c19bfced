using System;
using System.Text;

using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Reflection
{
	public static class ListItemTypeConverter
	{
		public const char SYSTEM_SEPARATOR = '.';// not static field intentionally
		public const string SYSTEM_SEPARATOR_STRING = ".";// not static field intentionally

		/// <summary>
		/// Converts formatted number to system format
		/// </summary>
		/// <param name="display"></param>
		/// <param name="itemSize"></param>
		public static string ConvertFrom(string display, int itemSize, string separator)
		{
			// Turns display text into fixed-width zero-padded segments. With itemSize 3 and
			// separator "-", "1-12" becomes "001.012"; longer segments are cut to itemSize.
			if (display.IsNullOrWhiteSpace())
				return null;

			StringBuilder systemValue = new StringBuilder();
			string[] numbers = display.Split(new[] { separator }, StringSplitOptions.None);

			foreach (string n in numbers)
			{
				if (systemValue.Length > 0)
					systemValue.Append(SYSTEM_SEPARATOR);

				string number = n;
				if (n.Length > itemSize)
					number = n.Substring(0, itemSize);

				// Left-pads each segment so that system values sort correctly as plain text.
				systemValue.Append('0', itemSize - number.Length);
				systemValue.Append(number);
			}

			return systemValue.ToString().Trim(SYSTEM_SEPARATOR);
		}
		/// <summary>
		/// Converts system format value to formatted number
		/// </summary>
		/// <param name="system"></param>
		/// <param name="separator"></param>
		public static string ConvertTo(string system, string separator)
		{
			if (system == null)
				return null;

			StringBuilder display = new StringBuilder();
			string[] numbers = system.Split(SYSTEM_SEPARATOR);
			foreach (string number in numbers)
			{
				if (display.Length > 0)
					display.Append(separator);

				int i = 0;
				// Stops one character early so that "000" becomes "0" rather than empty.
				while (i < number.Length - 1 && number[i] == '0')
					i++;

				display.Append(number, i, number.Length - i);
			}
			return display.ToString().Trim(SYSTEM_SEPARATOR);
		}
	}
}
