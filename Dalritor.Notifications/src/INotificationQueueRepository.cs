using Dalritor.Core.DataStruct.EF;
using System.Collections.Generic;

namespace Dalritor.Notifications
{
    /// <summary>
    /// Class for query data in notification queue storage.
    /// </summary>
    public interface INotificationQueueRepository
    {
        /// <summary>
        /// Creates the new notification queue element.
        /// Call AddNotificationQueueElement to confirm.
        /// </summary>
        /// <returns></returns>
        NotificationQueueElement CreateNewNotificationQueueElement();

        /// <summary>
        /// Adds the notification queue element.
        /// </summary>
        /// <param name="rule">The rule.</param>
        void AddNotificationQueueElement(NotificationQueueElement rule);

        /// <summary>
        /// Removes the notification queue elements.
        /// </summary>
        /// <param name="rule">The rule.</param>
        void RemoveNotificationQueueElements(IEnumerable<NotificationQueueElement> rule);

        /// <summary>
        /// Gets the notification queue elements.
        /// </summary>
        /// <param name="top">The top count.</param>
        /// <returns></returns>
        IEnumerable<NotificationQueueElement> GetNotificationQueueElements(int? top);

        /// <summary>
        /// Gets the report notification queue elements.
        /// </summary>
        /// <param name="top">The top count.</param>
        /// <returns></returns>
        IEnumerable<NotificationQueueElement> GetReportNotificationQueueElements(int? top);

        /// <summary>
        /// Creates the entity notification queue element.
        /// </summary>
        /// <returns></returns>
        EntityNotificationQueueElement CreateNewEntityNotificationQueueElement();

        /// <summary>
        /// Adds the entity notification queue element.
        /// </summary>
        /// <param name="rule">The rule.</param>
        void AddEntityNotificationQueueElement(EntityNotificationQueueElement rule);

        /// <summary>
        /// Removes the entity notification queue elements.
        /// </summary>
        /// <param name="rule">The rule.</param>
        void RemoveEntityNotificationQueueElements(IEnumerable<EntityNotificationQueueElement> rule);

        /// <summary>
        /// Gets the entity notification queue elements.
        /// </summary>
        /// <param name="top">The top count.</param>
        /// <returns></returns>
        IEnumerable<EntityNotificationQueueElement> GetEntityNotificationQueueElements(int? top);
    }
}
