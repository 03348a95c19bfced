using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Notifications
{
    /// <summary>
    /// The notification queue in one unit of work with the database.
    /// </summary>
    public interface INotificationQueueElementContext : INotificationQueueRepository, IUnitOfWork<DboContext>
    {
    }
}
