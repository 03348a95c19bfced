namespace Dalritor.Core.DataStruct.Meta
{
	public class ListItemTypeMetaProperty : MetaProperty
	{
		#region Private Constants

		/// <summary>
		/// Used when no separator is stored, so a pattern can still be built.
		/// </summary>
		private const string DEFAULT_ITEM_SEPARATOR = ".";

		#endregion

		#region Public Methods
		/// <summary>
		/// Gets a value for "MaxItemLength" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static int GetMaxItemLength(IObjectMetaPropertyProvider obj)
		{
			return GetValue<int>(obj, EntityMemberInfo.MaxItemLengthMetaProperty);
		}

		/// <summary>
		/// Sets a value for "MaxItemLength" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetMaxItemLength(IObjectMetaPropertyProvider obj, int value)
		{
			SetValue(obj, EntityMemberInfo.MaxItemLengthMetaProperty, value);
		}

		/// <summary>
		/// Gets a value for "ListItemSeparator" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetListItemSeparator(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityMemberInfo.ListItemSeparatorMetaProperty);
		}

		/// <summary>
		/// Sets a value for "ListItemSeparator" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetListItemSeparator(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityMemberInfo.ListItemSeparatorMetaProperty, value);
		}

		/// <summary>
		/// Returns pattern for current list property.
		/// </summary>
		/// <param name="obj">Entity to use.</param>
		public static string GetPattern(IObjectMetaPropertyProvider obj)
		{
			int maxKeyLength = GetMaxItemLength(obj);
			string separator = GetListItemSeparator(obj) ?? DEFAULT_ITEM_SEPARATOR;

			// Zero or a negative length means no restriction, and callers get null instead of a
			// pattern.
			if (maxKeyLength <= 0)
				return null;
			else
				return @"(\d{1," + maxKeyLength + @"}\" + separator + @"+)*\d{1," + maxKeyLength + @"}\" + separator + "*";
		}
		#endregion
	}
}
