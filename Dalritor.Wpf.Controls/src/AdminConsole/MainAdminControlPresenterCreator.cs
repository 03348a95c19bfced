/*
 * Builds the administration screen on demand. The constructor stores the services and, when a
 * command description exists for the registration key, creates a toolbar command bound to this
 * creator. CreateModulePresenter hands the stored services to a MainAdminControlViewModel, which
 * splits them into users, roles and permissions tabs.
 */
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Core.Components;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.Module;
using Dalritor.Core.Security;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    /// <summary>
    /// Registers the screen under the same key used below to look up its toolbar command.
    /// </summary>
    [DataPresenterControl(1000, "MainAdminControlWpf", "UsersCaption")]
    public class MainAdminControlPresenterCreator : ISingletonViewCreator<MainAdminControl>
    {
        /// <summary>
        /// These fields are read only in CreateModulePresenter, where they are passed on to each
        /// new view model.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IEditUserService _editUserService;
        private readonly IEditRoleService _editRoleService;
        private readonly IModelLogService _modelLogService;
        private readonly ISecurityRoleRepository _securityRoleRepository;
        private readonly IListViewSettingsService _listViewSettingsService;

        /// <summary>
        /// commandsConfigurationService is used only inside this constructor to look up the toolbar
        /// command and is not kept in a field.
        /// </summary>
        public MainAdminControlPresenterCreator(IUIApplicationService uiApplicationService, ICommandsConfigurationService commandsConfigurationService,
            ISysUserRepository sysUserRepository, IEntitiesGridFactory entitiesGridFactory, IDataStructService dataStructService,
            ISecurityService securityService, IEntityRepositoryFactory entityRepositoryFactory, IEditUserService editUserService,
            IEditRoleService editRoleService, IModelLogService modelLogService, ISecurityRoleRepository securityRoleRepository,
            IListViewSettingsService listViewSettingsService)
        {
            _uiApplicationService = uiApplicationService;
            _sysUserRepository = sysUserRepository;
            _entitiesGridFactory = entitiesGridFactory;
            _dataStructService = dataStructService;
            _securityService = securityService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _editUserService = editUserService;
            _editRoleService = editRoleService;
            _modelLogService = modelLogService;
            _securityRoleRepository = securityRoleRepository;
            _listViewSettingsService = listViewSettingsService;
            // Without a command description for this key the presenter has no toolbar command, and
            // ToolBarCommand stays null.
            CommandDescription commandDescription = commandsConfigurationService.GetCommandDescription("MainAdminControlWpf");

            if (commandDescription != null)
            {
                // All fields are assigned before this line, so the creator passed to the command
                // already holds every service it needs to build the screen.
                ToolBarCommand = new PresenterAppCommand<MainAdminControl>(uiApplicationService, this, commandDescription);
            }
        }
     
        public string PresenterName
        {
            // The name comes from the attribute on this class, so it changes together with the
            // registration key.
            get { return GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Name; }
        }

        public string PresenterCaption
        {
            // The caption is a fixed literal, unlike PresenterName, which is read from the
            // attribute on this class.
            get { return "Пользователи"; }
        }

        /// <summary>
        /// The screen is built only when opened, never at application start.
        /// </summary>
        public bool CreateImmediately { get { return false; } }

        public DockStyle DefaultDockStyle
        {
            // Fill makes the screen take the whole area it is docked into unless the host
            // overrides it.
            get { return DockStyle.Fill; }
        }

        /// <summary>
        /// This get-only property is set only in the constructor and stays null when no command
        /// description is found.
        /// </summary>
        public IAppCommand ToolBarCommand { get;}

        /// <summary>
        /// Each call builds a new view and view model from the shared services held here.
        /// </summary>
        public MainAdminControl CreateModulePresenter()
        {
            // The argument order must match the view model constructor; uiApplicationService goes
            // ninth, after modelLogService, not first as in this class's constructor.
            return new MainAdminControl { DataContext = new MainAdminControlViewModel(_sysUserRepository, _entitiesGridFactory,
                _dataStructService, _securityService, _entityRepositoryFactory, _editUserService, _editRoleService, _modelLogService, _uiApplicationService, _securityRoleRepository,
                _listViewSettingsService) };
        }
    }
}
