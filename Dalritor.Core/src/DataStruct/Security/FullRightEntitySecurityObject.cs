/*
 * Entity security object whose forced right combination allows all right types; each instance
 * creates its own combination.
 */
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.Security
{
	public class FullRightEntitySecurityObject : EntitySecurityObject
	{
		private readonly SecurityRightCombo _fullRightCombo = new SecurityRightCombo { Allowed = new SecurityRight(SecurityRightTypes.All) };

		public FullRightEntitySecurityObject(IEntity entity) : base(entity)
		{
		}

		public override SecurityRightCombo ForcedRightCombo
		{
			get { return _fullRightCombo; }
		}
	}
}
