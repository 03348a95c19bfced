/*
 * Gives each repository operation a new context, each wrapping its own DboContext from the
 * injected factory.
 */
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    public class ListViewSettingsContextFactory : IListViewSettingsContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;

        public ListViewSettingsContextFactory(IDbContextFactory<DboContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public IListViewSettingsContext CreateContext()
        {
            // The caller owns the result and disposes it, which also disposes the DboContext.
            return new ListViewSettingsContext(_dbContextFactory.Create());
        }
    }
}
