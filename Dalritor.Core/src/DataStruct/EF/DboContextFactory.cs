/*
 * Creates DboContext instances through the injected connection manager, so each context owns the
 * connection that the manager supplies.
 */
namespace Dalritor.Core.DataStruct.EF
{
    public class DboContextFactory : IDbContextFactory<DboContext>
    {
        private readonly IDbConnectionManager _connectionManager;

        public DboContextFactory(IDbConnectionManager connectionManager) { _connectionManager = connectionManager; }

        /// <inheritdoc />
        public DboContext Create() { return new DboContext(_connectionManager); }
    }
}
