using Dalritor.Core.DataStruct.CustomModel;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.Meta
{
	public class ItemListMetaProperty : MetaProperty
	{
		#region Public Methods
		/// <summary>
		/// Sets a value for "ItemList" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetItemList(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityMemberInfo.ItemListStringMetaProperty, value);
		}

		/// <summary>
		/// Sets a value for "EditableItemList" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetEditable(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, EntityMemberInfo.EditableItemListMetaProperty, value);
		}

		/// <summary>
		/// Gets a value for "ItemList" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetItemListString(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityMemberInfo.ItemListStringMetaProperty);
		}

		/// <summary>
		/// Cast throws InvalidCastException if an item of the CustomEnum is not a T.
		/// </summary>
		public static IEnumerable<T> GetItemList<T>(IObjectMetaPropertyProvider obj)
		{
			return GetItemList(obj).Cast<T>();
		}

		/// <summary>
		/// Gets a value for "ItemList" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static CustomEnum GetItemList(IObjectMetaPropertyProvider obj)
		{
			var itemListValue = GetItemListString(obj);
			// A property resolves to its own property type, so a value list on a field is parsed
			// against that field's type.
			var entityType = obj as EntityType;
			if (entityType == null)
			{
				var propertyInfo = obj as IRuntimePropertyInfo;
				if (propertyInfo != null)
				{
					entityType = propertyInfo.PropertyType;
				}
			}
			if (entityType != null)
			{
				var result = new CustomEnum(entityType);
				// The stored string is parsed against the type's model, and a null or empty string
				// is passed through as is.
				result.FromString(itemListValue, entityType.Model);
				return result;
			}
			// Providers that are neither an entity type nor a runtime property get the shared
			// empty list, never null.
			return CustomEnum.Empty;
		}

		/// <summary>
		/// Gets a value for "EditableItemList" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static bool GetEditable(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, EntityMemberInfo.EditableItemListMetaProperty);
		}
        #endregion
    }
}
