/*
 * Reads and writes the entity-order string through MetaProperty's helpers, so a null provider
 * yields the property's default on read and skips the write.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Meta
{
	public class EntityOrderMetaProperty : MetaProperty
	{
		#region Public Methods
		public static string GetEntityOrder(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, BaseReferenceEntityType.EntityOrderStringMetaProperty);
		}

		public static void SetEntityOrder(
			IObjectMetaPropertyProvider obj,
			string categoryOrder)
		{
			SetValue(
				obj,
				BaseReferenceEntityType.EntityOrderStringMetaProperty,
				categoryOrder);
		}
		#endregion
	}
}
