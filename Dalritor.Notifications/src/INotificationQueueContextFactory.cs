namespace Dalritor.Notifications
{
    /// <summary>
    /// Creates a new notification queue context on each call; the caller owns it and disposes it.
    /// </summary>
    public interface INotificationQueueContextFactory
    {
        INotificationQueueElementContext CreateContext();
    }
}
