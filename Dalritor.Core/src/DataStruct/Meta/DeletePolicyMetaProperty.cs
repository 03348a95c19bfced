/*
 * Reads and writes a property's delete policy. The getter reports Restrict for embedded runtime
 * properties, whatever value is stored; every other provider gets its stored
 * DeletePolicyEnumMetaProperty value.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Meta
{
	public class DeletePolicyMetaProperty : MetaProperty
	{
		public static DeletePolicy GetDeletePolicy(IObjectMetaPropertyProvider obj)
		{
			if (obj is IRuntimePropertyInfo runtimePropertyInfo && runtimePropertyInfo.IsEmbeddedProperty())
				return DeletePolicy.Restrict;
			return GetValue<DeletePolicy>(obj, EntityPropertyInfo.DeletePolicyEnumMetaProperty);
		}

		public static void SetDeletePolicy(IObjectMetaPropertyProvider obj, DeletePolicy value)
		{
			SetValue(obj, EntityPropertyInfo.DeletePolicyEnumMetaProperty, value);
		}
	}
}
