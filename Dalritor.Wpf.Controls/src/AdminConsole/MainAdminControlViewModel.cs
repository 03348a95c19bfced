/*
 * Top-level view model of the administration screen, holding one child view model per tab: users,
 * roles and permissions. The users and roles models receive this instance, and MoveToUser and
 * MoveToRole let one tab jump to an item on another by switching SelectedTabIndex and asking the
 * target model to select it. Security checks go through the shared ISecurityService. Whether the
 * permissions tab is allowed is decided once, in the constructor.
 */
using Dalritor.Wpf.Controls.Grid;
using System.Xml.Schema;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    /// <summary>
    /// Модель представления основной формы администрирования.
    /// </summary>
    public class MainAdminControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplies the authorization service used by IsSecurityAllowed and SecurityDemand.
        /// </summary>
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Конструктор модели представления.
        /// </summary>
        public MainAdminControlViewModel(ISysUserRepository sysUserRepository, IEntitiesGridFactory entitiesGridFactory, IDataStructService dataStructService,
            ISecurityService securityService, IEntityRepositoryFactory entityRepositoryFactory, IEditUserService editUserService, IEditRoleService editRoleService,
            IModelLogService modelLogService, IUIApplicationService uiApplicationService, ISecurityRoleRepository securityRoleRepository, IListViewSettingsService listViewSettingsService)
        {
            _securityService = securityService;
            UsersViewModel = new UsersAdminControlViewModel(this, sysUserRepository, entitiesGridFactory, dataStructService, securityService,
                entityRepositoryFactory, editUserService, modelLogService, uiApplicationService, listViewSettingsService);
            RolesViewModel = new RolesAdminControlViewModel(this, sysUserRepository, entitiesGridFactory, dataStructService, entityRepositoryFactory,
                editRoleService, modelLogService, uiApplicationService, securityRoleRepository, listViewSettingsService);
            // The permissions tab needs the Control right on the security object. This is checked
            // only here, so a later change of rights does not reach an existing instance.
            bool permissionsTabAllowed = IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Control);
            PermissionsViewModel = new PermissionsAdminControlViewModel(permissionsTabAllowed, dataStructService, securityService, sysUserRepository, uiApplicationService);
        }        

        /// <summary>
        /// Модель представления для управления вкладкой управления пользователями.
        /// </summary>
        public UsersAdminControlViewModel UsersViewModel
        {
            get { return _usersViewModel; }
            set { this.SetPropertyValue(ref _usersViewModel, value, nameof(UsersViewModel)); }
        }

        /// <summary>
        /// Модель представления для управления вкладкой управления ролями.
        /// </summary>
        public RolesAdminControlViewModel RolesViewModel
        {
            get { return _rolesViewModel; }
            set { this.SetPropertyValue(ref _rolesViewModel, value, nameof(RolesViewModel)); }
        }

        /// <summary>
        /// Модель представления для управления вкладкой управления правами.
        /// </summary>
        public PermissionsAdminControlViewModel PermissionsViewModel
        {
            get { return _permissionsViewModel; }
            set { this.SetPropertyValue(ref _permissionsViewModel, value, nameof(PermissionsViewModel)); }
        }

        /// <summary>
        /// Открытая вкладка.
        /// </summary>
        public int SelectedTabIndex
        {
            // MoveToUser sets this to 0 and MoveToRole sets it to 1, so those values match the
            // order of the users and roles tabs.
            get { return _selectedTabIndex; }
            set { this.SetPropertyValue(ref _selectedTabIndex, value, nameof(SelectedTabIndex)); }
        }

        /// <summary>
        /// Переход на роль с открытием роли.
        /// </summary>
        /// <param name="role">Роль.</param>
        public void MoveToRole(SecurityRole role)
        {
            // A null role leaves both the open tab and the roles selection unchanged.
            if (role == null)
            {
                return;
            }
            SelectedTabIndex = 1;
            RolesViewModel.SelectRole(role);
        }

        /// <summary>
        /// Переход на пользователя с открытием пользователя.
        /// </summary>
        /// <param name="user">Пользователь.</param>
        public void MoveToUser(SysUser user)
        {
            // A null user leaves both the open tab and the users selection unchanged.
            if (user == null)
            {
                return;
            }
            SelectedTabIndex = 0;
            UsersViewModel.SelectUser(user);
        }

        /// <summary>
        /// Returns the authorization answer as a bool for obj and rightTypes. SecurityDemand, by
        /// contrast, leaves the outcome to the service's Demand call.
        /// </summary>
        internal bool IsSecurityAllowed(object obj, SecurityRightTypes rightTypes)
        {
            return _securityService.AuthorizationService.IsAllowed(obj, rightTypes, false);
        }

        internal void SecurityDemand(object obj, SecurityRightTypes rightTypes)
        {
            // The null-conditional call makes this do nothing when no authorization service is
            // set.
            _securityService.AuthorizationService?.Demand(obj, rightTypes);
        }

        /// <summary>
        /// Backing fields for the bound properties; the constructor fills the three child models
        /// through those properties.
        /// </summary>
        private UsersAdminControlViewModel _usersViewModel;
        private RolesAdminControlViewModel _rolesViewModel;
        private PermissionsAdminControlViewModel _permissionsViewModel;
        private int _selectedTabIndex;
    }
}
