/*
 * Each call builds a context over a new DboContext from the injected factory. That context
 * disposes the DboContext, so the caller must dispose the returned context.
 */
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Notifications
{
    public class NotificationQueueContextFactory : INotificationQueueContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;

        public NotificationQueueContextFactory(IDbContextFactory<DboContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public INotificationQueueElementContext CreateContext()
        {
            return new NotificationQueueElementContext(_dbContextFactory.Create());
        }
    }
}
