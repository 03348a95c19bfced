/*
 * Joins the non-null items of a sequence into one string using each item's ToString and the given
 * separator; nulls add no separator, so [a, null, b] with "," gives "a,b".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalritor.Core.DataStruct.Reflection
{
	public static class ArrayTypeConverter
	{
		public static string ToString<T>(IEnumerable<T> items, string separator)
			where T : class
		{
			StringBuilder result = new StringBuilder();
			foreach (T item in items.Where(it => it != null))
			{
				if (result.Length > 0)
					result.Append(separator);

				result.Append(item);
			}
			return result.ToString();
		}
	}
}
