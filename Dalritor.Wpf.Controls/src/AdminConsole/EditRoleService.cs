/*
 * Runs role creation, editing and deletion through the entity command factory. The repository
 * supplies new role instances, and each action goes to the factory's edit dialog or remove command
 * and returns its boolean outcome.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using SecurityRole = Dalritor.Core.DataStruct.StandardEntities.SecurityRole;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    public class EditRoleService : IEditRoleService
    {
        private readonly ISecurityRoleRepository _securityRoleRepository;
        private readonly IEntityCommandFactory _entityCommandFactory;

        public EditRoleService(ISecurityRoleRepository securityRoleRepository, IEntityCommandFactory entityCommandFactory)
        {
            _securityRoleRepository = securityRoleRepository;
            _entityCommandFactory = entityCommandFactory;
        }

        /// <summary>
        /// The role is created before the dialog opens, so the out parameter is set even when the
        /// edit returns false. This context asks for both validation and a save.
        /// </summary>
        public bool AddRole(out SecurityRole role)
        {
            role = _securityRoleRepository.CreateRole();
            return _entityCommandFactory.EntityEdit(new EntityEditCommandContext { Entity = role, NeedRefresh = false,  NeedSave = true, NeedValidate = true, ShowDialog = true });
        }

        public bool EditRole(SecurityRole role)
        {
            // Opens the same validated dialog as AddRole, but this context does not ask for a
            // save.
            return _entityCommandFactory.EntityEdit(new EntityEditCommandContext { Entity = role, NeedRefresh = false, NeedSave = false, NeedValidate = true, ShowDialog = true });
        }

        public bool DeleteRoles(List<SecurityRole> roles)
        {
            // An empty list returns false without reaching the factory, and a null list throws
            // from Any.
            if (!roles.Any()) return false;
            return _entityCommandFactory.Remove(roles, null);
        }
    }
}
