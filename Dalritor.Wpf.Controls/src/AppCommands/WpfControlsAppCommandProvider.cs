/*
 * Builds the ribbon commands this module contributes: a search command and a default-desktop
 * command, each added only when its condition holds. The constructor stores injected services, and
 * GetCommands hands subsets of them to each command's constructor. Each call creates a new list
 * and new command objects; nothing is cached between calls.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Wpf.Controls.AppCommands
{
    /// <summary>
    /// Supplies this module's ribbon commands, checking configuration and rights once, when the
    /// list is built.
    /// </summary>
    public class WpfControlsAppCommandProvider : IAppCommandProvider
    {
        /// <summary>
        /// Only _commandsConfigurationService and _securityService are read here; the other
        /// services are passed on into the commands.
        /// </summary>
        private readonly IUIApplicationService _uiService;
        private readonly ISecurityService _securityService;
        private readonly IDataStructService _dataStructService;
        private readonly IDesktopCommandFactory _desktopCommandFactory;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly ISearchEntityService _searchEntityService;
        private readonly IDesktopRepository _desktopRepository;

        /// <summary>
        /// No argument is null-checked, so a missing service surfaces only when GetCommands or a
        /// built command uses it.
        /// </summary>
        public WpfControlsAppCommandProvider(IUIApplicationService uiService, ISecurityService securityService, IDataStructService dataStructService, IDesktopCommandFactory desktopCommandFactory, ISysUserRepository sysUserRepository, ICommandsConfigurationService commandsConfigurationService, ISearchEntityService searchEntityService, IDesktopRepository desktopRepository)
        {
            _uiService = uiService;
            _securityService = securityService;
            _dataStructService = dataStructService;
            _desktopCommandFactory = desktopCommandFactory;
            _sysUserRepository = sysUserRepository;
            _commandsConfigurationService = commandsConfigurationService;
            _searchEntityService = searchEntityService;
            _desktopRepository = desktopRepository;
        }

        public IEnumerable<IAppCommand> GetCommands()
        {
            // With no search description and no homepage right, the result is an empty list, not
            // null.
            var list = new List<IAppCommand>();
            
            var searchEntityCommandDescription = _commandsConfigurationService.GetCommandDescription(SearchEntityAppCommand.COMMAND_NAME);
            // The search command appears only if its description exists in the commands
            // configuration.
            if (searchEntityCommandDescription != null) list.Add(new SearchEntityAppCommand(searchEntityCommandDescription, _searchEntityService, _uiService));
            
            // Rights are read here at build time and again by the command's own CanExecute, so a
            // later loss of rights still disables it.
            if (_securityService.IsSecurityAllowed(SecurityObject.HomepagesSO, SecurityRightTypes.Create))
            {
                // The default-desktop command receives the same security service, so its own
                // checks see the same rights source as the check above.
                list.Add(new ShowDefaultDesktopAppCommand(_desktopCommandFactory, _sysUserRepository, _dataStructService, _securityService, _desktopRepository));
            }

            return list;
        }

        /// <summary>
        /// Ties the returned commands to this module by the same name ShowDesktopAppCommand passes
        /// to its base.
        /// </summary>
        public string Owner => WpfControlsModuleInfo.Name;
    }
}
