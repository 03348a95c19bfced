/*
 * Wraps a fresh DboContext from the database context factory in a new TriggersContext on every
 * CreateContext call, sharing one data-structure service. Each result owns its context, so the
 * caller must dispose it.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core
{
    public class TriggersContextFactory : ITriggersContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        private readonly IDataStructService _dataStructService;

        public TriggersContextFactory(IDbContextFactory<DboContext> dbContextFactory,
            IDataStructService dataStructService)
        {
            _dbContextFactory = dbContextFactory;
            _dataStructService = dataStructService;
        }

        public ITriggersContext CreateContext()
        {
            return new TriggersContext(_dbContextFactory.Create(), _dataStructService);
        }
    }
}
