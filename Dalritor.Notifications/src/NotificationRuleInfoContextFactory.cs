/*
 * Creates notification rule info contexts on demand, handing each new context the database context
 * factory, security service and data structure service this factory received at construction.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;

namespace Dalritor.Notifications {
    public class NotificationRuleInfoContextFactory : INotificationRuleInfoContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        private readonly ISecurityService _securityService;
        private readonly IDataStructService _dataStructService;

        public NotificationRuleInfoContextFactory(IDbContextFactory<DboContext> dbContextFactory, ISecurityService securityService, IDataStructService dataStructService)
        {
            _dbContextFactory = dbContextFactory;
            _securityService = securityService;
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Returns a new context on every call, so callers own it; SaveChanges in the rules service
        /// disposes its context with a using block.
        /// </summary>
        public INotificationRuleInfoContext CreateContext()
        {
            return new NotificationRuleInfoContext(_dbContextFactory, _securityService, _dataStructService);
        }
    }
}
