/*
 * A named list view that applies to exactly the entity types in the list it was given; that list
 * is kept by reference, not copied.
 */
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.Viewers
{
	public class EntityTypesCustomListViewInfo : ICustomListViewInfo
	{
		private readonly List<EntityType> _types;

		public EntityTypesCustomListViewInfo(string name, List<EntityType> types)
		{
			_types = types;
			Name = name;
		}

		public string Name { get; }

		public bool CanApplyToEntityType(EntityType type)
		{
			return _types.Contains(type);
		}
	}
}
