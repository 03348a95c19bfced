/*
 * Security object for an entity type, identified by the type's name and described by its caption.
 * Its hierarchy follows BaseEntityType up to the root, so for a type derived from a base type it
 * lists the derived type's object, then the base type's.
 */
using System.Collections.Generic;

using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Security
{
	public class EntityTypeSecurityObject : SecurityObject
	{
		private readonly EntityType _entityType;

		public EntityTypeSecurityObject(EntityType entityType)
		{
			_entityType = entityType;
		}

		public override string SOID
		{
			get { return _entityType.Name; }
		}

		public int EntityTypeId
		{
			get { return _entityType.Id; }
		}

		public override string Description
		{
			get { return _entityType.GetCaption(); }
		}

		public override SecurityRightTypes Types
		{
			get { return SecurityRightTypes.ReadWrite; }
		}

		public override IEnumerable<SecurityObject> GetHierarchy()
		{
			List<SecurityObject> result = new List<SecurityObject>();

			EntityType entityType = _entityType;
			// A type for which no security object is returned is skipped, but the walk still
			// continues to its base type.
			while (entityType != null)
			{
				SecurityObject entityTypeSecurityObject = GetSecurityObject(entityType);
				if (entityTypeSecurityObject != null)
					result.Add(entityTypeSecurityObject);

				entityType = entityType.BaseEntityType;
			}
			return result;
		}

		public override SecurityTable Table
		{
			get { return SecurityTable.SecurityRightEntities; }
		}
	}
}
