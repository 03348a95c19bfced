using StructureMap;

namespace Dalritor.Core.Security.Modules
{
    /// <summary>
    /// Клиентская часть безопасности: сессия пользователя (аутентификация и проверка прав) и сервис
    /// безопасности.
    /// </summary>
    public class SecurityModuleRegistry : Registry
    {
        public SecurityModuleRegistry()
        {
            // One client per application holds the signed-in principal; authentication and
            // authorization share it.
            For<IAuthorizationService>().Use<SecurityClient>().Singleton();
            Forward<IAuthorizationService, IAuthenticationService>();

            For<ISecurityService>().Use<SecurityService>().Singleton();
            For<IADPrincipalService>().Use<ADPrincipalService>().Singleton();
        }
    }
}
