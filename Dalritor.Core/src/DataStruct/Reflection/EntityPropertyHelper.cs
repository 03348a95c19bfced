using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Reflection
{
	public static class EntityPropertyHelper
	{
		public static IRuntimePropertyInfo[] GetSortedByCaptionProperties(this EntityType entityType)
		{
			List<IRuntimePropertyInfo> list = new List<IRuntimePropertyInfo>(entityType.GetProperties(true));
			// Compares captions with culture-sensitive CompareTo; a null caption would throw here.
			list.Sort((a, b) => a.GetCaption().CompareTo(b.GetCaption()));

			return list.ToArray();
		}

		public static IEnumerable<IRuntimePropertyInfo> GetNonSystemProperties(this IEnumerable<IRuntimePropertyInfo> properties)
		{
			return properties.Where(prop => !prop.GetIsSystemOnly());
		}

		/// <summary>
		/// Check if the property can reference entities other than previously specified.
		/// If yes, and these entities can have children, then we can replace one entity with
		/// another or add an entity to the collection, and also select a Child type for the entity.
		/// </summary>
		public static bool HasChildTypes(this IRuntimePropertyInfo property)
		{
			// True when the property is not embedded and either its own type or its array element
			// type is a non-value entity type with child types.
			return !property.IsEmbeddedProperty() &&
				   (!property.PropertyType.IsValueEntityType() && property.PropertyType.GetChildTypes(true).Any()
				   || property.IsArrayTypeProperty() && property.GetArrayElementType() != null && !property.GetArrayElementType().IsValueEntityType() && property.GetArrayElementType().GetChildTypes(true).Any());
		}

	}
}
