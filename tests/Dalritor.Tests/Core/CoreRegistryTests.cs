using Dalritor.Core;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct.Services;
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
            // As the application joins them: the core, the local settings, and the SQL Server part
            // that supplies the database connection.
            var registry = new Registry();
            registry.IncludeRegistry<CoreRegistry>();
            registry.For<ISettings>().Use<LocalSettings>().Singleton();
            registry.IncludeRegistry<SqlServerQueryBuilderRegister>();
            // Mono has no System.DirectoryServices.AccountManagement, so the Active Directory
            // service (its signatures name that assembly's types) cannot be loaded here; the
            // session client is given none.
            registry.For<IADPrincipalService>().Use<IADPrincipalService>("no Active Directory under Mono", context => null);
            using (var container = new Container(registry))
            {
                var securityService = container.GetInstance<ISecurityService>();

                // Authentication and authorization share the one session client.
                Assert.Same(securityService.AuthorizationService, securityService.AuthenticationService);
                Assert.Same(securityService.AuthorizationService, container.GetInstance<IAuthenticationService>());
                Assert.Same(securityService.AuthorizationManager, container.GetInstance<ISecurityManager>());
                // The data model service and all it rests on (model, entities, query builder,
                // triggers, SQL adapter) resolve from the same container.
                Assert.NotNull(container.GetInstance<IDataStructService>());
            }
        }
    }
}
