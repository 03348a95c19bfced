/*
 * Creates an EntityTypeSecurityObject for an EntityType argument and returns null for any other
 * object.
 */
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Security
{
	public class EntityTypeSecurityObjectProvider : SecurityObjectProvider
	{
		public override SecurityObject GetSecurityObject(object obj)
		{
			EntityType entityType = obj as EntityType;
			if (entityType != null)
				return new EntityTypeSecurityObject(entityType);
			return null;
		}
	}
}
