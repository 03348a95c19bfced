using System;
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Notifications.Controls
{
    /// <summary>
    /// Источник уведомлений текущего пользователя.
    /// </summary>
    public interface INotificationClient
    {
        /// <summary>
        /// Raised with the notifications that have just arrived.
        /// </summary>
        event EventHandler<DataEventArgs<IEnumerable<INotificationDto>>> NotificationsChanged;

        /// <summary>
        /// Число непрочитанных уведомлений текущего пользователя.
        /// </summary>
        int GetUnreadedCount();

        /// <summary>
        /// Начинает прием уведомлений.
        /// </summary>
        void Start();
    }
}
