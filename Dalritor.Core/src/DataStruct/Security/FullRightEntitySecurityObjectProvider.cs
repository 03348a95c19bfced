/*
 * Wraps any entity in a FullRightEntitySecurityObject; other objects, including embedded values
 * that are not entities, yield null.
 */
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Security
{
	public class FullRightEntitySecurityObjectProvider : EntitySecurityObjectProvider
	{
		public override SecurityObject GetSecurityObject(object obj)
		{
			IEntity entity = obj as IEntity;
			if (entity != null)
				return new FullRightEntitySecurityObject(entity);
			return null;
		}
	}
}
