/*
 * Delivers notifications pushed over SignalR and falls back to a timer-based client when the
 * connection fails. Start builds a hub connection authenticated by a signed JWT in a cookie,
 * subscribes to hub messages and connects synchronously. Any connection error, whether raised by
 * the hub or thrown during Start, goes to OnSignalRError, which starts the fallback client once
 * and forwards its events. Unread counts always come from the fallback client, whether or not it
 * has been started.
 */
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Owin.Security;
using NLog;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Notifications;
using System;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Claims;

namespace Dalritor.Notifications.Controls
{
    public class SignalRNotificationClient : INotificationClient
    {
        private readonly INotificationClient _reserveNotificationClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly IConfigurationService _configurationService;
        private readonly ILogger _logger;
        /// <summary>
        /// Set on the first error, so later errors are only logged instead of subscribing to and
        /// starting the fallback again.
        /// </summary>
        private bool _reserveClientStarted;


        public SignalRNotificationClient(TimerNotificationClient reserveNotificationClient,
            IAuthenticationService authenticationService, ITypedLogger<SignalRNotificationClient> logger, IConfigurationService configurationService)
        {
            _reserveNotificationClient = reserveNotificationClient;
            _authenticationService = authenticationService;
            _configurationService = configurationService;
            _logger = logger.Instance;
        }

        #region Прием уведомлений через клиент SignalR
        private void OnSignalRError(Exception error)
        {
            _logger.Error(error);
            if (_reserveClientStarted)
                return;
            _reserveClientStarted = true;
            _reserveNotificationClient.NotificationsChanged += _reserveNotificationClient_NotificationsChanged;
            _reserveNotificationClient.Start();
        }
        #endregion

        private void _reserveNotificationClient_NotificationsChanged(object sender, DataEventArgs<System.Collections.Generic.IEnumerable<INotificationDto>> e)
        {
            NotificationsChanged?.Invoke(this, e);
        }

        public INotificationDto LastNotification { get; set; }

        public event EventHandler<DataEventArgs<System.Collections.Generic.IEnumerable<INotificationDto>>> NotificationsChanged;

        public int GetUnreadedCount()
        {
            return _reserveNotificationClient.GetUnreadedCount();
        }

        private string GetSecurityToken()
        {
            // Signs the current principal's claims into a JWT with HMAC-SHA256, using the issuer,
            // audience, base64 key and lifetime from the default settings. The token is valid from
            // now until now plus the configured expiration, computed in UTC.
            var authTicket = new AuthenticationTicket(new ClaimsIdentity(_authenticationService.Principal.Identity),
            new AuthenticationProperties());
            var issuer = DalritorJwtFormatSettings.Default.Issuer;
            var audience = DalritorJwtFormatSettings.Default.Audience;
            var signingCredentials = new SigningCredentials(
                new InMemorySymmetricSecurityKey(
                    Convert.FromBase64String(DalritorJwtFormatSettings.Default.SecurityKey)),
                "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256",
                "http://www.w3.org/2001/04/xmlenc#sha256");

            var issuedUtc = DateTime.UtcNow;
            var expiresUtc = issuedUtc.Add(DalritorJwtFormatSettings.Default.ExpirationTime);
            var token = new JwtSecurityToken(issuer, audience,
                authTicket.Identity.Claims, issuedUtc, expiresUtc, signingCredentials);
            var handler = new JwtSecurityTokenHandler();
            return handler.WriteToken(token);
        }

        public void Start()
        {
            var hubConnection = new HubConnection(_configurationService.SignalRConnectionString);

            var start = _configurationService.SignalRConnectionString.IndexOf("//") + "//".Length;
            var end = _configurationService.SignalRConnectionString.IndexOfAny(new[] { ':', '/' }, start);
            if (end < 0)
                end = _configurationService.SignalRConnectionString.Length;
            end -= start;

            // The token is produced once here, each time Start runs.
            hubConnection.CookieContainer = new CookieContainer();
            hubConnection.CookieContainer.Add(new Cookie("BearerToken",
                GetSecurityToken(), "/",
                _configurationService.SignalRConnectionString.Substring(start, end)));

            // This is a process-wide setting that affects every HTTP connection in the
            // application, not just this hub.
            ServicePointManager.DefaultConnectionLimit = 10;

            hubConnection.Error += OnSignalRError;
            var notificationHubProxy = hubConnection.CreateHubProxy("NotificationHub");
            // Registered before connecting, so messages that arrive right after the connection
            // opens are handled. Each message becomes LastNotification and is raised as a one-item
            // list.
            notificationHubProxy.On<NotificationSignalRDto>("AddMessage", message =>
            {
                LastNotification = message;
                NotificationsChanged?.Invoke(this, new DataEventArgs<System.Collections.Generic.IEnumerable<INotificationDto>>(new[] { LastNotification }));
            });

            try
            {
                // Blocks until the connection is established or fails.
                hubConnection.Start().Wait();
                _logger.Info(string.Format(CultureInfo.CurrentCulture, "Клиент успешно подключен к SignalR по адресу '{0}'", _configurationService.SignalRConnectionString));
            }
            catch (Exception ex)
            {
                OnSignalRError(ex);
            }
        }
    }
}
