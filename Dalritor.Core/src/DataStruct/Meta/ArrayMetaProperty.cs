/*
 * Static accessors for the metadata of array-typed properties: the item type name, the item
 * separator and the unique-items flag. Each one reads or writes through the shared MetaProperty
 * GetValue/SetValue, using keys held by EntityPropertyInfo.
 */
namespace Dalritor.Core.DataStruct.Meta
{
	public class ArrayMetaProperty : MetaProperty
	{
		/// <summary>
		/// The accessors in this class do not reference this constant; they return whatever value
		/// the stored meta property yields.
		/// </summary>
		public const string DEFAULT_ITEM_SEPARATOR = "; ";

		public static string GetArrayEntityTypeName(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.ArrayEntityTypeNameMetaProperty);
		}

		public static void SetArrayEntityTypeName(IObjectMetaPropertyProvider obj, string typeName)
		{
			SetValue(obj, EntityPropertyInfo.ArrayEntityTypeNameMetaProperty, typeName);
		}

		public static string GetArrayItemSeparator(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.ItemSeparatorMetaProperty);
		}

		public static void SetArrayItemSeparator(IObjectMetaPropertyProvider obj, string typeName)
		{
			SetValue(obj, EntityPropertyInfo.ItemSeparatorMetaProperty, typeName);
		}

		public static bool GetUniqueItemsOnly(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, EntityPropertyInfo.UniqueItemsOnlyMetaProperty);
		}

		public static void SetUniqueItemsOnly(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, EntityPropertyInfo.UniqueItemsOnlyMetaProperty, value);
		}
	}
}
