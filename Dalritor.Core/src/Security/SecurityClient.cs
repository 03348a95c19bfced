/*
 * Signs users in and answers permission questions for the current session. AcquireCredential
 * checks a login and password against ISecurityManager, or against Active Directory through
 * IADPrincipalService for Windows users. GetSecurityContextToken then collects the user's UID and
 * group UIDs, and Authenticate wraps both in a SecurityPrincipal with a fresh SecurityHandle and
 * stores it as the current principal. IsAllowed and Demand check that principal's rights, and
 * GetEntityTypeReadRights caches per-type read rights under its handle until LogOff drops them.
 */
using System;
using System.Collections.Generic;
using System.Security.Authentication;
using Dalritor.Core.Common;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Security
{
    public class SecurityClient : IAuthenticationService, IAuthorizationService
    {
        private readonly ISecurityManager _securityManager;
        private readonly IADPrincipalService _adService;
        /// <summary>
        /// Created with caching allowed, the constructor's default.
        /// </summary>
        private readonly AuthorizationContext _context = new AuthorizationContext();
        /// <summary>
        /// Built with the same argument layout as the signed-in identity in Authenticate, but with
        /// a null name, false and a null UID.
        /// </summary>
        private readonly SecurityIdentity _nullSecurityIdentity = new SecurityIdentity(null, false, null, null);
        /// <summary>
        /// Per-session cache mapping a SecurityHandle, then an entity type SOID, to the rights
        /// ISecurityManager returned. Authenticate, Authorization and GetEntityTypeReadRights lock
        /// on this dictionary while they use it.
        /// </summary>
        private readonly Dictionary<SecurityHandle, Dictionary<string, EntityTypeRightsInfo>> _rightsOnTypeCache = new Dictionary<SecurityHandle, Dictionary<string, EntityTypeRightsInfo>>();
        private ISecurityPrincipal _principal;

        public AuthorizationContext Context
        {
            get { return _context; }
        }

        public SecurityIdentity NullSecurityIdentity
        {
            get { return _nullSecurityIdentity; }
        }

        #region Constructors

        /// <summary>
        /// securityManager is required; adService is not checked and is only dereferenced in
        /// AcquireCredential for users with IsWindows set.
        /// </summary>
        public SecurityClient(ISecurityManager securityManager, IADPrincipalService adService)
        {
            if (securityManager == null)
            {
                throw new ArgumentNullException(nameof(securityManager));
            }

            _securityManager = securityManager;
            _adService = adService;
        }

        #endregion

        #region ISecurityClient Members

        public ISecurityPrincipal Principal { get { return _principal; } }
        public bool IsAuthenticated
        {
            get { return _principal != null && _principal.Identity.IsAuthenticated; }
        }

        public ISecurityIdentity Identity
        {
            get
            {
                return _principal?.Identity as ISecurityIdentity;
            }
        }

        public string SessionId
        {
            // Needs a principal: with none set, reading this throws NullReferenceException.
            get { return _principal.ContextHandle.Value; }
        }

        #endregion

        public void SetPrincipal(ISecurityPrincipal principal)
        {
            _principal = principal;
        }

        /// <summary>
        /// Checks run in a fixed order: unknown login, then password, then blocked state. A blocked
        /// user with a wrong password therefore gets WrongPassword, and UserIsBlocked is reported
        /// only after the password has been accepted.
        /// </summary>
        public SecurityCredential AcquireCredential(string userName, string password)
        {
            var user = _securityManager.GetUser(userName);
            if (user == null)
            {
                throw new AuthorizationException(AuthorizationError.WrongLogin, string.Format(Resources.SecurityClient_WrongLogin, userName));
            }

            if (user.IsWindows)
            {
                if (!_adService.Authenticate(userName, password))
                {
                    throw new AuthorizationException(AuthorizationError.ActiveDirectoryAuthFailed, $"Windows пользователь \"{userName}\" не прошел аутентификацию в ActiveDirectory.");
                }
            }
            else
            {
                if (!_securityManager.CheckPassword(user, password))
                {
                    throw new AuthorizationException(AuthorizationError.WrongPassword, Resources.SecurityClient_WrongPassword);
                }
            }

            if (!user.IsActive)
            {
                throw new AuthorizationException(AuthorizationError.UserIsBlocked, $"Пользователь \"{userName}\" заблокирован.");
            }

            return new SecurityCredential(user);
        }

        /// <summary>
        /// Builds a credential from the login alone, without a password check, and returns null
        /// instead of throwing for an unknown login.
        /// </summary>
        private SecurityCredential AcquireCredential(string userName)
        {
            var user = _securityManager.GetUser(userName);
            if (user == null)
            {
                return null;
            }
            return new SecurityCredential(user);
        }

        /// <summary>
        /// A credential with a null User yields an empty token whose UID is null.
        /// </summary>
        public SecurityContextToken GetSecurityContextToken(SecurityCredential credential)
        {
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            var tokens = new SecurityContextToken();
            var user = credential.User;
            if (user != null)
            {
                tokens.UID = user.UID;
                foreach (var uid in _securityManager.GetMemberOf(user.UID))
                {
                    tokens.AddMemberOf(uid);
                }
            }
            return tokens;
        }

        #region IAuthenticationService Members

        /// <summary>
        /// The LogOff call first clears the current principal, so principalToRemove is normally
        /// null and the else branch is only reached if LogOff left an authenticated principal in place.
        /// </summary>
        public void Authenticate(string userName, string password, bool nofitySystemAfterAuthentification = true)
        {
            // Clears any authenticated session first, together with its cached rights. If
            // AcquireCredential then throws, the client is left without an authenticated
            // principal.
            LogOff(false);

            var credential = AcquireCredential(userName, password);
            // Each sign-in gets a new handle built from a random Guid string.
            var handle = new SecurityHandle(this, this, Guid.NewGuid().ToString());
            var contextToken = GetSecurityContextToken(credential);
            var securityIdentity = new SecurityIdentity(credential.UserName, true, contextToken.UID, "Dalritor.Security");
            var securityToken = new SecurityInfo(securityIdentity, contextToken);
            var principalToRemove = _principal;
            if (!IsAuthenticated)
            {
                ISecurityPrincipal principal = new SecurityPrincipal(handle, securityToken);
                _principal = principal;
            }
            else
            {
                principalToRemove.ContextHandle = handle;
            }

            lock (_rightsOnTypeCache)
            {
                // When principalToRemove is null, no cache entry is made here;
                // GetEntityTypeReadRights adds it on first use.
                if (principalToRemove != null && !_rightsOnTypeCache.ContainsKey(principalToRemove.ContextHandle))
                {
                    _rightsOnTypeCache.Add(principalToRemove.ContextHandle, new Dictionary<string, EntityTypeRightsInfo>());
                }
            }
        }

        /// <summary>
        /// Builds a principal for a login without a password and without touching the current
        /// principal, and returns null for an unknown login. The rights-cache entry it adds is
        /// keyed by the new principal's handle.
        /// </summary>
        public ISecurityPrincipal Authorization(string userName)
        {
            var credential = AcquireCredential(userName);

            if (credential == null)
            {
                return null;
            }

            var handle = new SecurityHandle(this, this, Guid.NewGuid().ToString());
            var contextToken = GetSecurityContextToken(credential);
            var securityIdentity = new SecurityIdentity(credential.UserName, true, contextToken.UID, "Dalritor.Security");
            var securityToken = new SecurityInfo(securityIdentity, contextToken);
            ISecurityPrincipal principal = new SecurityPrincipal(handle, securityToken);

            lock (_rightsOnTypeCache)
            {
                if (!_rightsOnTypeCache.ContainsKey(principal.ContextHandle))
                {
                    _rightsOnTypeCache.Add(principal.ContextHandle, new Dictionary<string, EntityTypeRightsInfo>());
                }
            }

            return principal;
        }

        /// <summary>
        /// Only an authenticated principal is cleared; one whose identity is not authenticated
        /// stays in place. The handle is reset on the principal object itself, so any other holder
        /// of that object also sees SecurityHandle.Null.
        /// </summary>
        public void LogOff(bool nofitySystemAfterAuthentification = true)
        {
            if (IsSecured() && IsAuthenticated)
            {
                _rightsOnTypeCache.Remove(_principal.ContextHandle);
                _principal.ContextHandle = SecurityHandle.Null;
                _principal = null;
            }
        }

        /// <summary>
        /// Throws SecurityException whenever IsAllowed, with the admin shortcut in effect, returns
        /// false.
        /// </summary>
        public void Demand(object obj, SecurityRightTypes rightType)
        {
            if (!IsAllowed(obj, rightType))
            {
                throw new SecurityException("У вас нет прав на выполнение данной операции.");
            }
        }

        #endregion

        /// <summary>
        /// Asks ISecurityManager using Identity, which is null when no principal is set.
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                return _securityManager.IsAdmin(Identity);
            }
        }

        /// <summary>
        /// Checks run in order: not authenticated gives false, and an admin gives true unless
        /// ignoreAdmin is set. Otherwise the effective right on the object's security object
        /// decides, so an admin calling with ignoreAdmin true goes through the same lookup as any
        /// other user.
        /// </summary>
        public bool IsAllowed(object obj, SecurityRightTypes rightType, bool ignoreAdmin = false)
        {
            if (!IsAuthenticated)
            {
                return false;
            }

            if (!ignoreAdmin && IsAdmin)
            {
                return true;
            }

            var principal = Principal;
            var so = SecurityObject.GetSecurityObject(obj);
            // Author rights apply only when the security object asks for them and its AuthorName
            // equals the current identity's name.
            var hasAuhtorRights = so != null && so.NeedToCheckAuthorRights && so.AuthorName == principal.Identity.Name;

            return _securityManager.GetEffectiveRight(so, principal.SecurityInfo.Token.UID, hasAuhtorRights).Effective[rightType];
        }

        public bool IsSecured()
        {
            return _principal != null;
        }

        /// <summary>
        /// Получение информации об объекте обеспечения безопасности в контексте текущего пользователя и 
        /// наличии у типа сущности безопасности объектов.
        /// </summary>
        /// <param name="entityType">Объект обеспечения безопасности</param>
        /// <returns>Данные о типе сущности для пользователя</returns>
        public EntityTypeRightsInfo GetEntityTypeReadRights(SecurityObject entityType)
        {
            var principal = _principal;
            if (principal == null)
            {
                throw new UnauthorizedAccessException();
            }

            // Rights are cached per handle and SOID. The first call for a type asks
            // ISecurityManager, and every later call in the same session returns the stored object
            // until LogOff removes the handle's entry, even if the rights change. For example, two
            // calls with the same entity type make one GetRightsOnType call.
            var handle = principal.ContextHandle;
            // entityType must not be null, because its SOID is the cache key.
            var key = entityType.SOID;
            lock (_rightsOnTypeCache)
            {
                if (!_rightsOnTypeCache.ContainsKey(handle))
                {
                    _rightsOnTypeCache.Add(handle, new Dictionary<string, EntityTypeRightsInfo>());
                }

                if (!_rightsOnTypeCache[handle].ContainsKey(key))
                {
                    var rightsInfo = _securityManager.GetRightsOnType(_principal.SecurityInfo.Identity.UID, entityType);
                    _rightsOnTypeCache[handle].Add(key, rightsInfo);
                }

                return _rightsOnTypeCache[handle][key];
            }
        }
    }
}
