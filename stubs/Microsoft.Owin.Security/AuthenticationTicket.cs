// Stand-in for Microsoft.Owin.Security.AuthenticationTicket (Microsoft.Owin.Security, not served here):
// an authenticated identity together with the properties of its authentication.
using System.Security.Claims;

namespace Microsoft.Owin.Security
{
    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties;
        }

        public ClaimsIdentity Identity { get; }

        public AuthenticationProperties Properties { get; }
    }
}
