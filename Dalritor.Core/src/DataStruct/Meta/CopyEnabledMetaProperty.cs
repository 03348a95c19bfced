/*
 * Reads and writes the copy-enabled flag of a meta property provider through the shared
 * MetaProperty accessors, using the key that BaseReferenceEntityType holds.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Meta
{
	public class CopyEnabledMetaProperty : MetaProperty
	{
		public static void SetCopyEnabled(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, BaseReferenceEntityType.CopyEnabledMetaProperty, value);
		}

		public static bool GetCopyEnabled(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, BaseReferenceEntityType.CopyEnabledMetaProperty);
		}
	}
}
