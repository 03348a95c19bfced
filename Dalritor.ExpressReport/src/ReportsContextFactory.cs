/*
 * Creates a ReportsContext for each request. Each one gets a fresh DboContext and reads the model
 * tags at construction.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.ExpressReport
{
    public class ReportsContextFactory : IReportsContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dboContextFactory;
        private readonly IDataStructService _dataStructService;

        public ReportsContextFactory(IDbContextFactory<DboContext> dboContextFactory, IDataStructService dataStructService)
        {
            _dboContextFactory = dboContextFactory;
            _dataStructService = dataStructService;
        }

        public IReportsContext CreateContext()
        {
            // ReportsContext.Dispose disposes this DboContext, so whoever calls CreateContext owns
            // the returned context and should dispose it.
            return new ReportsContext(_dboContextFactory.Create(), _dataStructService);
        }
    }
}
