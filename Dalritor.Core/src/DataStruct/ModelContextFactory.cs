/*
 * Builds a fresh ModelContext on each CreateContext call, each over a new DboContext from the
 * injected factory, with the version service and system settings passed along. Each context
 * therefore reads the Tags setting when it is created. Disposing the returned context disposes its
 * DboContext.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct
{
    public class ModelContextFactory : IModelContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        private readonly IDalritorVersionService _dalritorVersionService;
        private readonly ISystemSettings _systemSettings;

        public ModelContextFactory(IDbContextFactory<DboContext> dbContextFactory, IDalritorVersionService dalritorVersionService, ISystemSettings systemSettings)
        {
            _dbContextFactory = dbContextFactory;
            _dalritorVersionService = dalritorVersionService;
            _systemSettings = systemSettings;
        }

        public IModelContext CreateContext()
        {
            return new ModelContext(_dbContextFactory.Create(), _dalritorVersionService, _systemSettings);
        }
    }

}
