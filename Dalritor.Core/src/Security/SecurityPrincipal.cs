using System.Security.Principal;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Субъект безопасности сессии
    /// </summary>
    public class SecurityPrincipal : ISecurityPrincipal
    {
        public SecurityPrincipal(SecurityHandle contextHandle, SecurityInfo securityInfo)
        {
            ContextHandle = contextHandle;
            SecurityInfo = securityInfo;
        }

        public SecurityHandle ContextHandle { get; set; }

        public SecurityInfo SecurityInfo { get; set; }

        public IIdentity Identity
        {
            get { return SecurityInfo.Identity; }
        }

        /// <summary>
        /// Roles are the UIDs (as strings) of the groups held in the context token.
        /// </summary>
        public bool IsInRole(string role)
        {
            var token = SecurityInfo.Token;
            return token != null && role != null && token.IsMemberOf(Common.UniqueIdentifierGuid.FromString(role));
        }
    }
}
