/*
 * Creates ReportFileContext instances from one DB context factory, file table and security
 * service. These dependencies are held for the factory's lifetime and passed to every context it
 * creates.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Security;

namespace Dalritor.ExpressReport
{
    public class ReportFileContextFactory : IReportFileContextFactory
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        private readonly IFileTable _fileTable;
        private readonly ISecurityService _securityService;

        public ReportFileContextFactory(IDbContextFactory<DboContext> dbContextFactory, IFileTable fileTable, ISecurityService securityService)
        {
            _dbContextFactory = dbContextFactory;
            _fileTable = fileTable;
            _securityService = securityService;
        }

        /// <summary>
        /// Each call returns a new context, so contexts from separate calls share only the injected
        /// dependencies.
        /// </summary>
        public IReportFileContext CreateContext()
        {
            return new ReportFileContext(_fileTable, _dbContextFactory, _securityService);
        }
    }
}
