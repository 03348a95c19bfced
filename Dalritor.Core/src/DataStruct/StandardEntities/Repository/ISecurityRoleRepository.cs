/*
 * Creates, finds and deletes SecurityRole objects and relates roles to SysUser objects. Depending
 * on the member, a role is addressed as an object, by name or by IUniqueIdentifier. DeleteRole,
 * AnyUserIsInRole and RoleIsAdmin take only the identifier.
 */
using System.Collections.Generic;
using Dalritor.Core;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.StandardEntities.Repository {
    public interface ISecurityRoleRepository {
        IEnumerable<SysUser> GetUsersOfRole(SecurityRole securityRole);
        IEnumerable<SecurityRole> GetRoles();
        SecurityRole CreateRole();

        IEnumerable<SysUser> GetUsersOfRoles(IEnumerable<SecurityRole> securityRoles);
        IEnumerable<SysUser> GetUsersOfRoles(IEnumerable<IUniqueIdentifier> securityRoles);
        SecurityRole GetRole(string roleName);

        void DeleteRole(IUniqueIdentifier roleId);
        SecurityRole GetRole(IUniqueIdentifier roleId);
        bool AnyUserIsInRole(IUniqueIdentifier roleId);
        bool RoleIsAdmin(IUniqueIdentifier roleId);
    }
}
