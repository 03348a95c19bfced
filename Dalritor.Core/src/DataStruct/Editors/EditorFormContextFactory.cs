/*
 * Creates editor-form units of work, each on a fresh DboContext from the injected factory. The
 * returned context owns that DboContext and disposes it.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct.Editors
{
    public class EditorFormContextFactory : IEditorFormContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        private readonly IDataStructService _dataStructService;

        public EditorFormContextFactory(IDbContextFactory<DboContext> dbContextFactory, IDataStructService dataStructService)
        {
            _dbContextFactory = dbContextFactory;
            _dataStructService = dataStructService;
        }

        public IEditorFormContext CreateContext()
        {
            // Each call gives an independent context, so changes staged in one are not seen by
            // another until saved.
            return new EditorFormContext(_dbContextFactory.Create(), _dataStructService);
        }
    }
}
