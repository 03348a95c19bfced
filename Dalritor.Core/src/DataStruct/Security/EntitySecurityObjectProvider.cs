/*
 * Maps an entity to an EntitySecurityObject. An embedded value is resolved through its owner,
 * recursively, while an ownerless embedded value or any other object yields null.
 */
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Security
{
	public class EntitySecurityObjectProvider : SecurityObjectProvider
	{
		public override SecurityObject GetSecurityObject(object obj)
		{
			IEmbeddedValue embedded = obj as IEmbeddedValue;
			if (embedded != null)
			{
				if (embedded.Owner != null)
					return GetSecurityObject(embedded.Owner);
				return null;
			}

			IEntity entity = obj as IEntity;
			if (entity != null)
				return new EntitySecurityObject(entity);
			
			return null;
		}
	}
}
