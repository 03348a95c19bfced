using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Notifications
{
    /// <summary>
    /// Уведомления текущего пользователя. A message is the user's when one of its addressees is the
    /// user; the addressees are embedded entities of an array property, which a query filter cannot
    /// reach (the SQL formatter refuses a path into an array), so the messages are sorted out by them
    /// after loading.
    /// </summary>
    public class NotificationMessageRepository : INotificationMessageRepository
    {
        private readonly IEntityManager _entityManager;
        private readonly ISysUserRepository _sysUserRepository;

        public NotificationMessageRepository(IEntityManager entityManager, ISysUserRepository sysUserRepository)
        {
            _entityManager = entityManager;
            _sysUserRepository = sysUserRepository;
        }

        public IEnumerable<NotificationMessage> GetNotificationMessagesForCurrentUser(Expression filter = null)
        {
            var user = _sysUserRepository.GetCurrentUser();
            return _entityManager.GetEntities<NotificationMessage>(filter)
                .Where(message => message.GetReaderInfoForUser(user) != null)
                .ToList();
        }

        public NotificationMessage GetNotificationForCurrentUser(IUniqueIdentifier uid)
        {
            var message = _entityManager.GetEntity<NotificationMessage>(uid);
            return message?.GetReaderInfoForUser(_sysUserRepository.GetCurrentUser()) != null ? message : null;
        }

        public void MarkNotification(NotificationMessage message, bool readed)
        {
            MarkNotifications(new[] { message }, readed);
        }

        public bool IsRead(NotificationMessage message)
        {
            return message.GetIsRead(_sysUserRepository.GetCurrentUser());
        }

        public void MarkNotifications(IEnumerable<NotificationMessage> messages, bool readed)
        {
            var user = _sysUserRepository.GetCurrentUser();
            // Only the messages addressed to the user change, and only they are saved.
            var changed = messages.Where(message => message.SetIsRead(user, readed)).ToList();
            if (changed.Any())
            {
                _entityManager.SaveEntities(changed);
            }
        }

        public NotificationMessage GetLastNotification()
        {
            return GetNotificationMessagesForCurrentUser().OrderByDescending(message => message.Date).FirstOrDefault();
        }

        public int GetUserNotificationsCount()
        {
            return GetNotificationMessagesForCurrentUser().Count();
        }

        public int GetUserUnreadNotificationsCount()
        {
            var user = _sysUserRepository.GetCurrentUser();
            return GetNotificationMessagesForCurrentUser().Count(message => !message.GetIsRead(user));
        }

        public IEnumerable<NotificationMessage> GetFreshNotificationsForCurrentUser(DateTime dateFrom)
        {
            return GetNotificationMessagesForCurrentUser(
                Expression.More(Expression.EntityProperty(NotificationMessage.PropertyName.Date), dateFrom));
        }

        /// <summary>
        /// No query filter can name the addressees (see the class), so there is none to give:
        /// <see cref="GetNotificationMessagesForCurrentUser"/> sorts the messages out instead.
        /// </summary>
        public Expression GetCurrentUserFilter()
        {
            throw new NotSupportedException("The addressees of a notification cannot be filtered in a query; use GetNotificationMessagesForCurrentUser.");
        }
    }
}
