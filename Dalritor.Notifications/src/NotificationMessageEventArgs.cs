/*
 * Event payload that carries a batch of new notification messages to handlers, keeping the
 * sequence it is given.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Notifications
{
    public class NotificationMessageEventArgs : EventArgs
    {
        public IEnumerable<NotificationMessage> NewMessages { get; }

        public NotificationMessageEventArgs(IEnumerable<NotificationMessage> newMessages)
        {
            NewMessages = newMessages;
        }
    }
}
