/*
 * Starts the notification client against an address where nothing answers and waits for the
 * fallback timer client to poll the repository. Polling is signalled through a reset event that
 * the repository mock sets.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Notifications;
using Dalritor.Notifications.Controls;
using Moq;
using NLog;
using Xunit;

namespace Dalritor.Tests.NotificationControls
{
    public class SignalRNotificationClientTests
    {
        [Fact]
        public void WhereNoNotificationServerAnswersTheTimerClientTakesOver()
        {
            // A port of this machine that was free a moment ago: nothing listens there.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Binding to port 0 makes the system pick a free port; stopping at once leaves nothing
            // listening on it.
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.True(TimerClientPollsAfterStartWith("http://127.0.0.1:" + port));
        }

        [Fact]
        public void AServerAddressWithoutAPortIsAcceptedAndTheTimerClientTakesOver()
        {
            // The default port of http: nothing listens there on this machine.
            Assert.True(TimerClientPollsAfterStartWith("http://127.0.0.1/"));
        }

        /// <summary>
        /// Returns true once the repository is polled within 30 seconds, and false if the wait
        /// times out.
        /// </summary>
        private static bool TimerClientPollsAfterStartWith(string address)
        {
            var polled = new ManualResetEventSlim();
            var repository = new Mock<INotificationMessageRepository>();
            repository.Setup(r => r.GetFreshNotificationsForCurrentUser(It.IsAny<DateTime>()))
                .Returns(() =>
                {
                    polled.Set();
                    return new NotificationMessage[0];
                });
            var principal = new Mock<ISecurityPrincipal>();
            principal.Setup(p => p.Identity).Returns(new GenericIdentity("user"));
            var authentication = new Mock<IAuthenticationService>();
            authentication.Setup(a => a.Principal).Returns(principal.Object);
            var configuration = new Mock<IConfigurationService>();
            configuration.Setup(c => c.SignalRConnectionString).Returns(address);
            DalritorJwtFormatSettings.Default[nameof(DalritorJwtFormatSettings.SecurityKey)] = Convert.ToBase64String(new byte[32]);

            // The timer client is handed to the client under test, which must fall back to it when
            // the server cannot be reached.
            var client = new SignalRNotificationClient(new TimerNotificationClient(repository.Object, Logger<TimerNotificationClient>()),
                authentication.Object, Logger<SignalRNotificationClient>(), configuration.Object);
            client.Start();

            return polled.Wait(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Each logger writes to an NLog null logger, which discards everything.
        /// </summary>
        private static ITypedLogger<T> Logger<T>()
        {
            var logger = new Mock<ITypedLogger<T>>();
            logger.Setup(l => l.Instance).Returns(LogManager.CreateNullLogger());
            return logger.Object;
        }
    }
}
