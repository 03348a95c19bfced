/*
 * Writes the current user's name into an NLog layout, using the authentication service that the
 * container injects.
 */
using System.Text;
using Dalritor.Core.Security;
using NLog;
using NLog.LayoutRenderers;

namespace Dalritor.Core.Logging
{
    /// <summary>
    /// ${dalritor-username}: имя текущего пользователя Dalritor.
    /// </summary>
    [LayoutRenderer("dalritor-username")]
    public class UserNameLayoutRenderer : LayoutRenderer
    {
        private readonly IAuthenticationService _authenticationService;

        public UserNameLayoutRenderer(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // A missing service or identity appends nothing, since appending a null string adds no
            // text.
            builder.Append(_authenticationService?.Identity?.Name);
        }
    }
}
