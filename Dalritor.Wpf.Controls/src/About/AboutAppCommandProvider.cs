/*
 * Supplies the About command to the application's command list. The provider receives every
 * service the About window needs through its constructor and keeps them. On each `GetCommands`
 * call it reads the configured description for the "About" command. It then passes those services,
 * together with that description, into a new `ShowAboutAppCommand`.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.ReleaseNotes;

namespace Dalritor.Wpf.Controls.About
{
    /// <summary>
    /// Only holds dependencies for the command it builds; it does nothing else with the services
    /// itself.
    /// </summary>
    public class AboutAppCommandProvider : IAppCommandProvider
    {
        private readonly IDalritorVersionService _dalritorVersionService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IProductInfoService _productInfoService;
        private readonly IReleaseNotesService _releaseNotesService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly Dalritor.Core.IDbConnectionManager _dbConnectionManager;
        private readonly Dalritor.Core.DataStruct.StandardEntities.Repository.ISysUserRepository _sysUserRepository;
        /// <summary>
        /// The logger is typed for the view model rather than this provider because it is handed
        /// straight to the command, which serves the About view model.
        /// </summary>
        private readonly ITypedLogger<AboutControlViewModel> _aboutVmLogger;

        public AboutAppCommandProvider(IDalritorVersionService dalritorVersionService, IUIApplicationService uiApplicationService,
            ISecurityService securityService, IProductInfoService productInfoService, IReleaseNotesService releaseNotesService,
            ICommandsConfigurationService commandsConfigurationService, Dalritor.Core.IDbConnectionManager dbConnectionManager, 
            Dalritor.Core.DataStruct.StandardEntities.Repository.ISysUserRepository sysUserRepository,
            ITypedLogger<AboutControlViewModel> aboutVmLogger)
        {
            _dalritorVersionService = dalritorVersionService;
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _productInfoService = productInfoService;
            _releaseNotesService = releaseNotesService;
            _commandsConfigurationService = commandsConfigurationService;
            _dbConnectionManager = dbConnectionManager;
            _sysUserRepository = sysUserRepository;
            _aboutVmLogger = aboutVmLogger;
        }
        /// <summary>
        /// Builds a fresh list with exactly one command on every call, so callers never share a
        /// command instance between calls.
        /// </summary>
        public IEnumerable<IAppCommand> GetCommands()
        {
            List<IAppCommand> commands = new List<IAppCommand>();

            // The key "About" selects this command's entry in the commands configuration; the
            // resulting description travels into the command unchanged.
            var description = _commandsConfigurationService.GetCommandDescription("About");

            commands.Add(new ShowAboutAppCommand(_dalritorVersionService, _uiApplicationService,
                _securityService, _productInfoService, _releaseNotesService, description, _dbConnectionManager, _sysUserRepository, _aboutVmLogger));

            return commands;
        }

        public string Owner => "";
    }
}
