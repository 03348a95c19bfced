/*
 * Front for security checks and edits that passes each call to one of the four services given to
 * the constructor. Rights checks go to the authorization service, and the current user and sign-in
 * state come from the authentication service. User lookup goes to the authentication manager, and
 * personal right changes go to the authorization manager. Changing a right reads the subject's
 * current personal allow/deny combination for the object, edits it and writes it back, so the read
 * always comes before the write.
 */
using System.Collections;
using System.Linq;
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Сервис безопасности: сводит сессию пользователя (аутентификация и проверка прав) и управление
    /// пользователями и правами.
    /// </summary>
    public class SecurityService : ISecurityService
    {
        public SecurityService(IAuthenticationService authenticationService, IAuthorizationService authorizationService,
            IAuthenticationManager authenticationManager, IAuthorizationManager authorizationManager)
        {
            AuthenticationService = authenticationService;
            AuthorizationService = authorizationService;
            AuthenticationManager = authenticationManager;
            AuthorizationManager = authorizationManager;
        }

        public IAuthenticationService AuthenticationService { get; }

        public IAuthorizationService AuthorizationService { get; }

        public IAuthenticationManager AuthenticationManager { get; }

        public IAuthorizationManager AuthorizationManager { get; }

        /// <summary>
        /// True when every object is allowed.
        /// </summary>
        public bool IsSecurityAllowed(IEnumerable objects, SecurityRightTypes rightTypes, bool ignoreAdmin = false)
        {
            // An empty collection gives true, and checking stops at the first object that is not
            // allowed; a null collection throws from Cast.
            return objects.Cast<object>().All(obj => AuthorizationService.IsAllowed(obj, rightTypes, ignoreAdmin));
        }

        public bool IsSecurityAllowed(object obj, SecurityRightTypes rightTypes, bool ignoreAdmin = false)
        {
            return AuthorizationService.IsAllowed(obj, rightTypes, ignoreAdmin);
        }

        public bool IsAuthenticated()
        {
            return AuthenticationService.IsAuthenticated;
        }

        public UserInfo GetUserInfo(string userName)
        {
            return AuthenticationManager.GetUser(userName);
        }

        /// <summary>
        /// Uses the authorization service passed in, not the one held here, and passes no admin
        /// flag.
        /// </summary>
        public bool IsSecurityAllowed(object obj, IAuthorizationService authService, SecurityRightTypes rightTypes)
        {
            return authService.IsAllowed(obj, rightTypes);
        }

        public bool AllowRead(object obj, IUniqueIdentifier sid)
        {
            return ChangePersonalRight(obj, sid, SecurityRightTypes.Read, true);
        }

        public bool AllowWrite(object obj, IUniqueIdentifier sid)
        {
            return ChangePersonalRight(obj, sid, SecurityRightTypes.Write, true);
        }

        public bool DenyRead(object obj, IUniqueIdentifier sid)
        {
            return ChangePersonalRight(obj, sid, SecurityRightTypes.Read, false);
        }

        public bool DenyWrite(object obj, IUniqueIdentifier sid)
        {
            return ChangePersonalRight(obj, sid, SecurityRightTypes.Write, false);
        }

        public string GetCurrentUserName()
        {
            // Null when there is no identity, instead of an exception.
            return AuthenticationService.Identity?.Name;
        }

        public IUniqueIdentifier GetCurrentUserId()
        {
            return AuthenticationService.Identity?.UID;
        }

        /// <summary>
        /// Allowing a right takes it off the personal denials and denying takes it off the personal
        /// allowances, so a right is never personally both.
        /// </summary>
        private bool ChangePersonalRight(object obj, IUniqueIdentifier sid, SecurityRightTypes right, bool allow)
        {
            // Read, edit, write back. For example, AllowRead on a combo of +None -Read gives +Read
            // -None, and DenyWrite on +Read,Write -None gives +Read -Write.
            var combo = AuthorizationManager.GetPersonalRight(obj, sid);
            if (allow)
            {
                combo.Allowed.Add(right);
                combo.Denied.Remove(right);
            }
            else
            {
                combo.Denied.Add(right);
                combo.Allowed.Remove(right);
            }

            string message;
            // The manager's message is discarded, so callers only see whether the write succeeded.
            return AuthorizationManager.SetPersonalRight(obj, sid, combo, out message);
        }
    }
}
