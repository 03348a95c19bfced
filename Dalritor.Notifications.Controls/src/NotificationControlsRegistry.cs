using StructureMap;

namespace Dalritor.Notifications.Controls
{
    /// <summary>
    /// Регистр компонентов уведомлений.
    /// </summary>
    public class NotificationControlsRegistry : Registry
    {
        public NotificationControlsRegistry()
        {
            // The timer client reads notifications from the database; the administration assembly's
            // registry, included after this one, puts the SignalR client in its place.
            For<INotificationClient>().Use<TimerNotificationClient>();
        }
    }
}
