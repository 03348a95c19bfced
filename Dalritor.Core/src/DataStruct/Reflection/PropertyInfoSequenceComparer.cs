/*
 * Orders properties by where their category sits in a given sequence, then by display name within
 * one category. Categories missing from the sequence sort after all listed ones and among
 * themselves ordinally by name. Example with sequence [Main, Extra]: Main before Extra before
 * Other.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Reflection
{
	public class PropertyInfoSequenceComparer : IComparer<IRuntimePropertyInfo>
	{
		private readonly List<String> _categorySequence;

		public PropertyInfoSequenceComparer(IEnumerable<string> categorySequence)
		{
			_categorySequence = new List<string>(categorySequence);
		}

		#region IComparer Members

		public int Compare(IRuntimePropertyInfo x, IRuntimePropertyInfo y)
		{
			String categForX = x.GetCategory();
			String categForY = y.GetCategory();
			String displayNameForX = x.GetDisplayName();
			String displayNameForY = y.GetDisplayName();

			// Equal categories, including two unlisted ones of the same name, are ordered by
			// display name.
			if (categForX == categForY)
				return displayNameForX.CompareTo(displayNameForY);
			else if (_categorySequence.IndexOf(categForX) > _categorySequence.IndexOf(categForY))
				if (_categorySequence.IndexOf(categForY) == -1)
					return -1;
				else
					return 1;
			else if (_categorySequence.IndexOf(categForX) == -1)
				return _categorySequence.IndexOf(categForY) == -1 ? String.CompareOrdinal(categForX, categForY) : 1;
			else
				return -1;
		}

		#endregion
	}
}
