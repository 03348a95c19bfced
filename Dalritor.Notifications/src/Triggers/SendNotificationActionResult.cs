/*
 * Result of one runtime notification action, pairing the entity with the rule applied.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;

namespace Dalritor.Notifications.Triggers
{
	public class SendNotificationActionResult : IRuntimeTriggerActionResult
	{
		public IEntity Entity { get; set; }

		public NotificationRule Rule { get; set; }
	}
}
