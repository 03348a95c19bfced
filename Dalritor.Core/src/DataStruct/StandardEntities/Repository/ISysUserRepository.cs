/*
 * Gives access to system users, their roles and their security identifiers. Role membership can be
 * changed through object overloads or through identifier overloads. Role data comes back as
 * RoleInfo, except from GetSecurityRoles, which returns SecurityRole.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Security;


namespace Dalritor.Core.DataStruct.StandardEntities.Repository {
    public interface ISysUserRepository
    {
        bool ContainsUsers(GroupEntity group);

        SysUser GetCurrentUser();

        IEnumerable<SysUser> GetUsers();

        /// <summary>
        /// Returns IEntity, not SysUser, for the given user names.
        /// </summary>
        IEnumerable<IEntity> GetSysUsers(IEnumerable<string> userNames);

        bool IsUserAdmin(IUniqueIdentifier userId);

        SysUser GetUser(IUniqueIdentifier uid);

        void PutUserToRole(SysUser user, SecurityRole role);

        void PutUserToRole(IUniqueIdentifier userId, IUniqueIdentifier roleId);

        void RemoveUserFromRole(SysUser user, SecurityRole role);

        void RemoveUserFromRole(IUniqueIdentifier userId, IUniqueIdentifier roleId);

        IEnumerable<IUniqueIdentifier> GetUserRoles(IUniqueIdentifier userId);

        SysUser GetUserByName(string login);

        SIDInfo GetSidInfo(IUniqueIdentifier sid);

        IEnumerable<SIDInfo> GetSidAll();

        /// <summary>
        /// Only the first six parameters are required; a call that omits the rest creates a user
        /// that is not built in, is active and included into all users, has registration not
        /// finished, and has isWindows false.
        /// </summary>
        UserInfo CreateUser(string login, string userName, string email, IUniqueIdentifier groupSid,
                                    string question, string answer, bool isBuiltIn = false,
                                    bool includeIntoAllUsers = true, bool isActive = true,
                                    bool registrationNotFinished = true, bool isWindows = false);

        IEnumerable<UserInfo> GetUsersInfo();

        UserInfo CreateUserInfo(SysUser user);

        bool IsSidBuiltIn(IUniqueIdentifier sid);

        bool IsSystem(IUniqueIdentifier sid);

        RoleInfo GetRoleById(IUniqueIdentifier id);

        RoleInfo GetRole(string name);

        IEnumerable<RoleInfo> GetRoles();

        IEnumerable<SecurityRole> GetSecurityRoles();
    }
}
