/*
 * Security object for one entity, identified by the entity's UID or predefined UID and described
 * by the entity's text. It reports the entity's ModifiedBy as author and asks for author rights to
 * be checked. Its hierarchy starts with itself and then appends the full hierarchy of its entity
 * type's security object, when one is returned.
 */
using System.Collections.Generic;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Security
{
	public class EntitySecurityObject : SecurityObject
	{
		private readonly IEntity _entity;

		public IEntity Entity
		{
			get { return _entity; }
		}

		public EntitySecurityObject(IEntity entity)
		{
			_entity = entity;
		}

		public override string SOID
		{
			get { return _entity.GetUIDOrPredefinedUID().ToString(); }
		}

		public override string Description
		{
			get { return _entity.ToString(); }
		}

		public override SecurityRightTypes Types
		{
			get { return SecurityRightTypes.ReadWrite; }
		}

		public override string AuthorName
		{
			get { return _entity.ModifiedBy; }
		}

		public override bool NeedToCheckAuthorRights
		{
			get { return true; }
		}

		public override IEnumerable<SecurityObject> GetHierarchy()
		{
			// The entity comes first, so it precedes its type and base types in the list.
			List<SecurityObject> result = new List<SecurityObject> {this};
			
			SecurityObject entityTypeSecurityObject = GetSecurityObject(Entity.GetEntityType());
			if (entityTypeSecurityObject != null)
				result.AddRange(entityTypeSecurityObject.GetHierarchy());
			
			return result;
		}

		public override SecurityTable Table
		{
			get { return SecurityTable.SecurityRightEntities; }
		}
	}
}
