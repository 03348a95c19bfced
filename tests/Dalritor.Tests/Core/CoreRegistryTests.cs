using Dalritor.Core;
using Dalritor.Core.QueryBuilder.SQLServer;
using Dalritor.Core.Security;
using StructureMap;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class CoreRegistryTests
    {
        [Fact]
        public void CoreRegistryBuildsAContainerThatWiresTheSecuritySession()
        {
            // As the application joins them: the core, and the SQL Server part that supplies the
            // database connection.
            var registry = new Registry();
            registry.IncludeRegistry<CoreRegistry>();
            registry.IncludeRegistry<SqlServerQueryBuilderRegister>();
            using (var container = new Container(registry))
            {
                var securityService = container.GetInstance<ISecurityService>();

                // Authentication and authorization share the one session client.
                Assert.Same(securityService.AuthorizationService, securityService.AuthenticationService);
                Assert.Same(securityService.AuthorizationService, container.GetInstance<IAuthenticationService>());
                Assert.Same(securityService.AuthorizationManager, container.GetInstance<ISecurityManager>());
            }
        }
    }
}
