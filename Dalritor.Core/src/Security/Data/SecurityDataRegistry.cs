using StructureMap;

namespace Dalritor.Core.Security.Data
{
    /// <summary>
    /// Хранилище безопасности: пользователи, роли и права в базе данных.
    /// </summary>
    public class SecurityDataRegistry : Registry
    {
        public SecurityDataRegistry()
        {
            For<ISecurityManager>().Use<SqlSecurityDataManager>().Singleton();
            Forward<ISecurityManager, IAuthenticationManager>();
            Forward<ISecurityManager, IAuthorizationManager>();
        }
    }
}
