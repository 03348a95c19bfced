/*
 * Reads and writes the show-date-time flag of a meta property provider through the shared
 * MetaProperty accessors, using the key held by EntityMemberInfo.
 */
namespace Dalritor.Core.DataStruct.Meta
{
	public class DateFormatMetaProperty : MetaProperty
	{
		public static bool GetShowDateTime(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, EntityMemberInfo.ShowDateTimeMetaProperty);
		}

		public static void SetShowDateTime(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, EntityMemberInfo.ShowDateTimeMetaProperty, value);
		}
	}
}
