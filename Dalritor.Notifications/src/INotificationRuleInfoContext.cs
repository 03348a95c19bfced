using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Notifications
{
    /// <summary>
    /// Notification rules in one unit of work with the database.
    /// </summary>
    public interface INotificationRuleInfoContext : INotificationRuleInfoRepository, IUnitOfWork<DboContext>
    {
    }
}
