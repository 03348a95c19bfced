/*
 * Converts between a ';'-separated list of entity type names, the matching EntityType objects of a
 * model, and a comma-separated list of their captions. GetEntityTypes skips names the model does
 * not resolve, and ToString writes names back in sorted order.
 */
using System;
using System.Linq;
using System.Text;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Reflection
{
	public class ChildTypesListTypeConverter
	{
		public const char SEPARATOR = ';';

		public static string ConvertTo(string value, IModel model)
		{
			string[] types = value.Split(';');

			StringBuilder result = new StringBuilder();
			foreach (string name in types)
			{
				if (result.Length > 0)
					result.Append(", ");
				
				EntityType entityType = model.GetEntityType(name);
				if (entityType != null)
					result.Append(entityType.GetCaption());
			}
			return result.ToString();
		}

		public static EntityType[] GetEntityTypes(string value, IModel model)
		{
			// Empty segments from doubled or trailing separators are removed, so "A;;B;" yields
			// two names.
			string[] names = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

			if (!names.IsSet())
				return new EntityType[] { };

			var entityTypes = names.Select(model.GetEntityType);
			
			return entityTypes.Where(t => t != null).ToArray();
		}

		public static string ToString(EntityType[] types)
		{
			StringBuilder result = new StringBuilder();
			// Types are written sorted by name, so the same set gives the same string, e.g. [B, A]
			// becomes "A;B".
			foreach (EntityType type in types.OrderBy(t => t.Name))
			{
				if (result.Length > 0)
					result.Append(';');
				
				result.Append(type.Name);
			}
			return result.ToString();
		}
	}
}
