// Stand-in for Microsoft.Owin.Security.AuthenticationProperties (Microsoft.Owin.Security, not served here):
// named values that go with an authentication.
using System.Collections.Generic;

namespace Microsoft.Owin.Security
{
    public class AuthenticationProperties
    {
        public IDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
