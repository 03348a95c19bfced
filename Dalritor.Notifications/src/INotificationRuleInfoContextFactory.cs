namespace Dalritor.Notifications
{
    /// <summary>
    /// Factory to create notification rule info context.
    /// </summary>
    public interface INotificationRuleInfoContextFactory
    {
        /// <summary>
        /// Creates the new context.
        /// </summary>
        /// <returns></returns>
        INotificationRuleInfoContext CreateContext();
    }
}
