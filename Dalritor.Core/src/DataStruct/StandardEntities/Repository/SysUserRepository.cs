/*
 * Reads and changes system users and their role membership through the entity manager, and
 * presents users and roles to the security layer as SIDInfo, UserInfo and RoleInfo records. Users
 * are SysUser entities found with property filters against the current data model, while roles
 * come from the injected role repository. Built-in status is decided by fixed SIDs from
 * SecurityConstants plus the system SID supplied by the authentication manager. Membership changes
 * edit the user's RoleArray and save the user at once. Methods that build sequences with yield run
 * their queries only when enumerated.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.StandardEntities.Repository
{
    public class SysUserRepository: ISysUserRepository
    {
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityRoleRepository _securityRoleRepository;
        private readonly ISecurityService _securityService;

        public SysUserRepository(IEntityManager entityManager, IDataStructService dataStructService, ISecurityRoleRepository securityRoleRepository, ISecurityService securityService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _securityRoleRepository = securityRoleRepository;
            _securityService = securityService;
        }

        public bool ContainsUsers(GroupEntity group)
        {
            // Asks for at most one SysUser whose Group equals the given group, so the check needs
            // only the first match.
            return _entityManager.GetEntities(_dataStructService.GetModel().GetEntityType("SysUser"), 
                Expression.Equal(Expression.EntityProperty("Group"), Expression.Constant(group)), 
                maxRecord: 1).Any();
        }

        public SysUser GetCurrentUser()
        {
            return SecurityHelper.GetCurrentUser(_securityService, _entityManager, _dataStructService.GetModel());
        }

        public IEnumerable<SysUser> GetUsers()
        {            
            // All properties are loaded because these users feed UserInfo and SIDInfo records that
            // read many fields.
            var users = _entityManager.GetEntities<SysUser>(new RetrieveOptions<SysUser>(_dataStructService.GetModel()) { LoadAllProperties = true });
            // When the store returns no users, the current user is added, so the result then holds
            // exactly one element; this relies on the returned collection accepting Add.
            if (!users.Any())
                users.Add(GetCurrentUser());
            return users;
        }

        public IEnumerable<IEntity> GetSysUsers(IEnumerable<string> userNames)
        {
            var propExpr = Expression.EntityProperty("UserName");
            // Builds a UserName IN (...) filter, wrapping each given name in a constant
            // expression.
            var nameExpr = Expression.In(propExpr, userNames.Select(userName => new EntityFilter.Expressions.CommonExpressions.ConstantExpression(userName)).ToArray());
            return _entityManager.GetEntities(_dataStructService.GetModel().GetEntityType("SysUser"), nameExpr);
        }

        /// <summary> Проверяет, является ли указанный пользователь администратором системы
        /// </summary>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <returns>True - если указанный пользователь является администратором системы</returns>
        public bool IsUserAdmin(IUniqueIdentifier userId)
        {
            // The built-in administrator SID counts as an administrator without a lookup;
            // otherwise the user's own IsAdmin decides, and an id with no SysUser gives false.
            if (Equals(userId, SecurityConstants.UserAdministratorSid))
            {
                return true;
            }
            var user = GetUser(userId);
            return user == null ? false : user.IsAdmin();
        }

        public SysUser GetUser(IUniqueIdentifier uid)
        {
            // A null uid returns null without a query; the as cast also gives null when the entity
            // found is not a SysUser.
            if (uid == null)
                return null;
            return _entityManager.GetEntity(uid, _dataStructService.GetModel().GetEntityType("SysUser")) as SysUser;
        }

        public void PutUserToRole(SysUser user, SecurityRole role)
        {
            // The role is added and the user saved immediately, so the user passed in must not be
            // null.
            user.RoleArray.Add(role);
            user.Save(true);
        }

        public void PutUserToRole(IUniqueIdentifier userId, IUniqueIdentifier roleId)
        {
            // Both ids are expected to resolve, because the result is handed to the entity
            // overload without a null check.
            var user = GetUser(userId);
            var role = _securityRoleRepository.GetRole(roleId);

            PutUserToRole(user, role);
        }

        public void RemoveUserFromRole(SysUser user, SecurityRole role)
        {
            // Removal is saved immediately, just like adding a role.
            user.RoleArray.Remove(role);
            user.Save(true);
        }

        public void RemoveUserFromRole(IUniqueIdentifier userId, IUniqueIdentifier roleId)
        {
            var user = GetUser(userId);
            var role = _securityRoleRepository.GetRole(roleId);

            RemoveUserFromRole(user, role);
        }

        public IEnumerable<IUniqueIdentifier> GetUserRoles(IUniqueIdentifier userId)
        {
            var user = GetUser(userId);
            // Returns a materialized array of role UIDs; an unknown user gives an empty sequence
            // rather than null.
            return user != null ? user.RoleArray.Select(role => role.UID).ToArray() : Enumerable.Empty<IUniqueIdentifier>();
        }

        public SysUser GetUserByName(string login){
            // A blank login returns null without querying the store.
            if(login.IsNullOrWhiteSpace())
                return null;

            // The query runs as administrator, takes only the first match on UserName and loads
            // just UserName and Name, so other properties of the returned user may be unloaded.
            var options = new RetrieveOptions<SysUser>(_dataStructService.GetModel()) { RunAsAdministrator = true, Top = 1, Filter = Expression.Equal(Expression.EntityProperty("UserName"), Expression.Constant(login)) };
            options.PropertiesToLoad.AddRange(new [] {
                new RetrieveProperty("UserName", _dataStructService.GetModel().GetEntityType("SysUser"), options), 
                new RetrieveProperty("Name", _dataStructService.GetModel().GetEntityType("SysUser"), options)
            });
            return _entityManager.GetEntities(options).FirstOrDefault();
        }

        internal IUniqueIdentifier GetSystemSid()
        {
            return _securityService.AuthenticationManager.GetSystemSid;
        }

        public SIDInfo GetSidInfo(IUniqueIdentifier sid)
        {
            // A SID is tried first as a user, with a null IsActive treated as inactive, then as a
            // role. A role is always reported active, and null is returned when neither matches.
            var user = GetUser(sid);
            if (user != null)
                return new SIDInfo(user.UID, user.IsActive ?? false, false);

            var role = _securityRoleRepository.GetRole(sid);
            return role == null ? null : new SIDInfo(role.UID, true, false);                
        }

        public IEnumerable<SIDInfo> GetSidAll()
        {
            // Users are yielded before roles; because users come from GetUsers, the current user
            // is included when the store has none.
            var users = GetUsers();
            foreach (var user in users)
            {
                yield return new SIDInfo(user.UID, user.IsActive ?? false, false);
            }

            var roles = _securityRoleRepository.GetRoles();
            foreach (var role in roles)
            {
                yield return new SIDInfo(role.UID, true, false);
            }
        }

        #region implement UserManager


        public UserInfo CreateUser(string login, string userName, string email,
                                    IUniqueIdentifier groupSid, string question, string answer,
                                    bool isBuiltIn = false, bool includeIntoAllUsers = true,
                                    bool isActive = true, bool registrationNotFinished = true, bool isWindows = false)
        {
            // Trim requires a non-null login, and a login of only whitespace is rejected.
            if (string.IsNullOrEmpty(login.Trim()))
                throw new SecurityException(Resources.Security_EmptyLoginError);
            // The duplicate check goes through the authentication manager before any entity is
            // created.
            if (_securityService.AuthenticationManager.GetUser(login) != null)
                throw new SecurityException(string.Format("Пользователь <{0}> уже существует.", login));
            
            SysUser userEntity;
            // Any failure while loading the group or creating and filling the entity is rethrown
            // as a SecurityException, with the original as the inner exception.
            try
            {
                var entityManager = _entityManager;
                var groupEntity = entityManager.GetEntity<GroupEntity>(groupSid);
                userEntity = entityManager.CreateEntity<SysUser>();
                userEntity.UserName = login;
                userEntity.Name = userName;
                userEntity.Group = groupEntity;
                userEntity.SecretQuestion = question;
                userEntity.SecretAnswer = answer;
                userEntity.Email = email;
                userEntity.IsActive = isActive;
                userEntity.RegistrationNotFinished = registrationNotFinished;
                userEntity.IsWindows = isWindows;
            }
            catch (Exception e)
            {
                throw new SecurityException(string.Format("Пользователь <{0}> уже существует или неверные данные.", login), e);
            }

            // The all-users role is added before the single save, so the user and this membership
            // are stored together.
            if (includeIntoAllUsers)
                userEntity.RoleArray.Add(_securityRoleRepository.GetRole(SecurityConstants.AllUserRoleSid));

            userEntity.Save(true);

            // The literal login Administrator is always reported as built-in, whatever the caller
            // passed; this changes only the returned UserInfo, not the saved entity.
            if (login == "Administrator") // Жестко определяем пользователя администратора ( login = SecurityConstants.UserAdministratorSid )
                isBuiltIn = true;

            // PasswordHash is read from the saved entity, while the question, answer and flags
            // repeat the arguments.
            return new UserInfo(userEntity.UID, login, userName, groupSid, question, answer, isBuiltIn, email, userEntity.PasswordHash, isActive, registrationNotFinished, isWindows);
        }

        public IEnumerable<UserInfo> GetUsersInfo()
        {
            var users = GetUsers();
            foreach (var user in users)
            {
                yield return CreateUserInfo(user);
            }
        }

        public UserInfo CreateUserInfo(SysUser user)
        {
            if (user == null)
            {
                return null;
            }
            // Nullable flags default to false, and Group must be set because its UID is read
            // directly; built-in status is computed from the user's UID.
            return new UserInfo(user.UID, user.UserName, user.Name, user.Group.UID,
                user.SecretQuestion, user.SecretAnswer, IsSidBuiltIn(user.UID), user.Email, user.PasswordHash, user.IsActive ?? false, user.RegistrationNotFinished ?? false, user.IsWindows ?? false);
        }

        #region UserSID

        public bool IsSidBuiltIn(IUniqueIdentifier sid)
        {
            // Built-in means one of three fixed SIDs or the system SID.
            return Equals(sid, SecurityConstants.AllUserRoleSid)
                || Equals(sid, SecurityConstants.RoleAdministratorsSid)
                || Equals(sid, SecurityConstants.UserAdministratorSid)
                || IsSystem(sid);
        }

        public bool IsSystem(IUniqueIdentifier sid)
        {
            // The system SID is fetched from the authentication manager on every call.
            return Equals(sid, GetSystemSid());
        }

        #endregion


        #region Work with Roles

        public RoleInfo GetRoleById(IUniqueIdentifier id)
        {
            var securityRole = _securityRoleRepository.GetRole(id);
            // An unknown id gives null; the description is copied after the RoleInfo is
            // constructed.
            if (securityRole == null)
            {
                return null;
            }
            var role = new RoleInfo(id, securityRole.Name, IsSidBuiltIn(id));
            role.Description = securityRole.Description;
            return role;
        }

        public RoleInfo GetRole(string name)
        {
            // The name is expected to match an existing role, since the result is used without a
            // null check.
            var securityRole = _securityRoleRepository.GetRole(name);
            var role = new RoleInfo(securityRole.UID, name, IsSidBuiltIn(securityRole.UID));
            role.Description = securityRole.Description;
            return role;
        }

        public IEnumerable<RoleInfo> GetRoles()
        {
            var securityRoles = _securityRoleRepository.GetRoles();
            foreach (var securityRole in securityRoles)
            {
                var role = new RoleInfo(securityRole.UID, securityRole.Name, IsSidBuiltIn(securityRole.UID));
                role.Description = securityRole.Description;
                // Only this method copies Registration, reading its Value for every role as it is
                // enumerated.
                role.Registration = securityRole.Registration.Value;
                yield return role;
            }
        }

        #endregion

        #endregion

        public IEnumerable<SecurityRole> GetSecurityRoles()
        {
            // Returns the role entities themselves, not RoleInfo records.
            return _securityRoleRepository.GetRoles();
        }
    }
}
