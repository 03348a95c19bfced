/*
 * Declares the notification pipeline operations: checking a rule, queueing a notification for an
 * entity under a rule, sending a queued element as a message and resolving its recipients' user
 * names.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Notifications;

namespace Dalritor.Notifications
{
	public interface INotificationExecuterService
	{
		void CheckNotifications(NotificationRule rule);

		NotificationMessage SendNotification(NotificationQueueElement notificationQueueElement);

		IEnumerable<string> GetUserNames(NotificationQueueElement notificationQueueElement);

		void GenerateNotificationQueueElement(NotificationRule rule, IEntity entity, INotificationQueueElementContext context);
	}
}
