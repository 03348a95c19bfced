using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NLog;
using Dalritor.Core.Common;
using Dalritor.Core.Logging;

namespace Dalritor.Notifications.Controls
{
    /// <summary>
    /// Клиент уведомлений, опрашивающий базу данных по таймеру.
    /// </summary>
    public class TimerNotificationClient : INotificationClient
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(1);

        private readonly INotificationMessageRepository _notificationMessageRepository;
        private readonly ILogger _logger;
        private Timer _timer;
        private DateTime _lastCheck;

        public TimerNotificationClient(INotificationMessageRepository notificationMessageRepository,
            ITypedLogger<TimerNotificationClient> logger)
        {
            _notificationMessageRepository = notificationMessageRepository;
            _logger = logger.Instance;
            // Notifications that arrive between the creation and the start are found by the first check.
            _lastCheck = DateTime.Now;
        }

        public INotificationDto LastNotification { get; set; }

        public event EventHandler<DataEventArgs<IEnumerable<INotificationDto>>> NotificationsChanged;

        public int GetUnreadedCount()
        {
            return _notificationMessageRepository.GetUserUnreadNotificationsCount();
        }

        /// <summary>
        /// The first check runs at once, then one per interval; a second start keeps the running timer.
        /// </summary>
        public void Start()
        {
            if (_timer == null)
            {
                _timer = new Timer(CheckNotifications, null, TimeSpan.Zero, CheckInterval);
            }
        }

        private void CheckNotifications(object state)
        {
            try
            {
                var checkTime = DateTime.Now;
                var notifications = _notificationMessageRepository.GetFreshNotificationsForCurrentUser(_lastCheck)
                    .Select(ToDto)
                    .ToList();
                _lastCheck = checkTime;

                if (notifications.Count == 0)
                {
                    return;
                }

                LastNotification = notifications.Last();
                NotificationsChanged?.Invoke(this, new DataEventArgs<IEnumerable<INotificationDto>>(notifications));
            }
            catch (Exception exception)
            {
                // A failed check is logged (an exception would end the process on the timer's
                // thread); the next one asks again from the same moment.
                _logger.Error(exception);
            }
        }

        private INotificationDto ToDto(NotificationMessage message)
        {
            return new NotificationSignalRDto
            {
                UID = message.UID?.ToString(),
                Subject = message.Subject,
                BodyString = message.BodyString,
                AttachmentName = message.BodyStream?.Name,
                Date = message.Date,
                IsRead = _notificationMessageRepository.IsRead(message),
                RefEntityUID = message.Entity?.UID?.ToString()
            };
        }
    }
}
