using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;

namespace Dalritor.Core.DataStruct.StandardEntities.Repository
{
    /// <summary>
    /// Security Role repository.
    /// </summary>
    public class SecurityRoleRepository : ISecurityRoleRepository
    {
        #region Fields

        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityRoleRepository"/> class.
        /// </summary>
        /// <param name="entityManager">The entity manager instance.</param>
        /// <param name="dataStructService">The data struct service instance.</param>
        public SecurityRoleRepository(IEntityManager entityManager, IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        #endregion

        #region ISecurityRoleRepository Members

        /// <summary>
        ///     Gets users of a given role.
        /// </summary>
        /// <param name="securityRole">The security role.</param>
        /// <returns>IEnumerable&lt;SysUser&gt;.</returns>
        public IEnumerable<SysUser> GetUsersOfRole(SecurityRole securityRole)
        {
            return GetUsersOfRoles(new [] {securityRole});
        }

        /// <summary>
        ///     Gets all roles in database.
        /// </summary>
        /// <returns> IEnumerable&lt;SecurityRole&gt;. </returns>
        public IEnumerable<SecurityRole> GetRoles()
        {
            return _entityManager.GetEntities<SecurityRole>(new RetrieveOptions<SecurityRole>(_dataStructService.GetModel()) {LoadAllProperties = true});
        }

        /// <summary>
        ///     Creates a void role instance.
        /// </summary>
        /// <returns>The void role.</returns>
        public SecurityRole CreateRole()
        {
            return _entityManager.CreateEntity<SecurityRole>();
        }

        /// <summary>
        ///     Gets users of a set of roles.
        /// </summary>
        /// <param name="securityRoles">The security roles id.</param>
        /// <returns>IEnumerable&lt;SysUser&gt;.</returns>
        public IEnumerable<SysUser> GetUsersOfRoles(IEnumerable<SecurityRole> securityRoles)
        {
            // Materialised once so that the emptiness check and the query see the same sequence;
            // null is treated as empty.
            securityRoles = (securityRoles ?? new SecurityRole[0]).ToArray();

            // Returns early without querying when no roles are given.
            if (securityRoles.Empty())
            {
                return new SysUser[0];
            }

            Expression roleFilter = Expression.ArrayContains(Expression.EntityProperty("Roli"), Expression.Constant(securityRoles));
            return _entityManager.GetEntities<SysUser>(roleFilter);
        }

        /// <summary>
        ///     Gets users of a set of roles given its id.
        /// </summary>
        /// <param name="securityRoles">
        ///     The security roles id. Supported types: Expression, IUniqueIdentifier, IUniqueIdentifier[],
        ///     IEnumerable&lt;IUniqueIdentifier&gt;, Expression[], IEnumerable&lt;Expression&gt;.
        /// </param>
        /// <returns> IEnumerable&lt;SysUser&gt;. </returns>
        public IEnumerable<SysUser> GetUsersOfRoles(IEnumerable<IUniqueIdentifier> securityRoles)
        {
            if (!securityRoles.IsSet())
            {
                return new SysUser[0];
            }

            // GetRole returns null for an unknown id, so null roles can reach the query.
            IEnumerable<SecurityRole> roles =
                securityRoles.Select(GetRole);
            return GetUsersOfRoles(roles);
        }

        /// <summary>
        ///     Gets a role from server.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <returns>SecurityRole.</returns>
        public SecurityRole GetRole(string roleName)
        {
            Expression nameFilter = Expression.Equal(Expression.EntityProperty("Name"),
                roleName);
            // Runs as administrator so the lookup works whatever the current user's rights. Top =
            // 1 keeps only the first match when several roles share a name.
            var options = new RetrieveOptions<SecurityRole>(_dataStructService.GetModel()) { Filter = nameFilter, RunAsAdministrator = true, Top = 1};
            return _entityManager.GetEntities<SecurityRole>(options).FirstOrDefault();
        }

        /// <summary>
        ///     Deletes the specified role identifier.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        public void DeleteRole(IUniqueIdentifier roleId)
        {
            var role = GetRole(roleId);
            // An unknown id is ignored instead of raising an error.
            if(role != null)
            _entityManager.DeleteEntity(role, null, true);
        }

        /// <summary>
        ///     Gets a role from server.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns>SecurityRole.</returns>
        public SecurityRole GetRole(IUniqueIdentifier roleId)
        {
            EntityType securityRole = _dataStructService.GetModel().GetEntityType("SecurityRole");
            var entityWithId = _entityManager.GetEntity(roleId, securityRole,
                runAsAdministrator: true);
            // Null when no entity is found or the entity is not a SecurityRole.
            return entityWithId as SecurityRole;
        }

        /// <summary>
        ///     Determines whether [is role administrator] [the specified role id].
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns>True if the role is administrator, otherwise false.</returns>
        public bool RoleIsAdmin(IUniqueIdentifier roleId)
        {
            // Only the id is compared; the role itself is never loaded.
            return Equals(roleId, SecurityConstants.RoleAdministratorsSid);
        }

        /// <summary>
        ///     Determines whether there any user that is in given role id.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns>True if any user is in given role id, otherwise false.</returns>
        public bool AnyUserIsInRole(IUniqueIdentifier roleId)
        {
            Expression roleFilter = Expression.ArrayContains(Expression.EntityProperty("Roli"), Expression.Constant(roleId));
            // Top = 1 with Any() turns this into an existence check. Running as administrator
            // keeps the answer independent of the caller's visibility of users.
            var options = new RetrieveOptions<SysUser>(_dataStructService.GetModel()) { Filter = roleFilter, Top = 1, RunAsAdministrator = true };
            return _entityManager.GetEntities<SysUser>(options).Any();
        }

        #endregion
    }
}
