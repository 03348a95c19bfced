using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter;
using System;
using System.Collections.Generic;

namespace Dalritor.Notifications
{
    /// <summary>
    /// Search for notification message information.
    /// </summary>
    public interface INotificationMessageRepository
    {
        /// <summary>
        /// Gets the filtered notification messages for current user.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        IEnumerable<NotificationMessage> GetNotificationMessagesForCurrentUser(Dalritor.Core.DataStruct.EntityFilter.Expression filter = null);

        /// <summary>
        /// Gets the notification for current user.
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <returns></returns>
        NotificationMessage GetNotificationForCurrentUser(IUniqueIdentifier uid);

        /// <summary>
        /// Marks the notification for current user.
        /// </summary>
        /// <param name="message">The notification message.</param>
        /// <param name="readed">   If set to <c>true</c> [readed].</param>
        void MarkNotification(NotificationMessage message, bool readed);

        /// <summary>
        /// Determines whether notification message is read by current user.
        /// </summary>
        /// <param name="message">The notification message.</param>
        /// <returns></returns>
        bool IsRead(NotificationMessage message);

        /// <summary>
        /// Marks the notifications as read for current user.
        /// </summary>        
        /// <param name="messages">The messages.</param>
        /// <param name="readed">If set to <c>true</c> [readed].</param>
        void MarkNotifications(IEnumerable<NotificationMessage> messages, bool readed);

        /// <summary>
        /// Gets the last notification.
        /// </summary>        
        /// <returns></returns>
        NotificationMessage GetLastNotification();

        /// <summary>
        /// Gets the user notification count.
        /// </summary>        
        /// <returns></returns>
        int GetUserNotificationsCount();

        /// <summary>
        /// Gets the user unread notifications count.
        /// </summary>
        /// <returns></returns>
        int GetUserUnreadNotificationsCount();

        /// <summary>
        /// Gets the fresh notifications for current user from specified date.
        /// </summary>
        /// <param name="dateFrom">The date from.</param>
        /// <returns></returns>
        IEnumerable<NotificationMessage> GetFreshNotificationsForCurrentUser(DateTime dateFrom);

        /// <summary>
        /// Gets the current user filter for query notification messages.
        /// </summary>
        /// <returns></returns>
        Dalritor.Core.DataStruct.EntityFilter.Expression GetCurrentUserFilter();
    }
}
