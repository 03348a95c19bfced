/*
 * Exposes report generation as an application command. The constructor builds one ReportCommand
 * from the injected services. GetCommands wraps that command in a CommonAppCommand only when a
 * "Report" description is configured and the command's CanExecute passes. The wrapped relay runs
 * ReportCommand.Execute and is enabled while the user is authenticated and the single loaded
 * entity is not a FakeReportEntity. A further predicate reports whether the current data yields a
 * single loaded entity at all.
 */
using System.Collections.Generic;
using Dalritor.ExpressReport.Gui.RecentActions;
using Dalritor.ExpressReport.Gui.Commands;
using Dalritor.Core.Security;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.ExpressReport.Gui.AppCommands
{
   public class ReportAppCommandProvider : IAppCommandProvider
   {
        private readonly ISecurityService _securityService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly ICurrentDataService _currentDataService;
        private readonly ReportCommand _reportCommand;
        
        public ReportAppCommandProvider(
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            ISysUserRepository sysUserRepository,
            IReportManager reportManager,
            ICommandsConfigurationService commandsConfigurationService,
            IDataStructService dataStructService,
            ICurrentDataService currentDataService,
            IReportFileService reportFileService,
            IReportUIGenerator reportWizardFormFactory)
        {
            _securityService = securityService;
            _commandsConfigurationService = commandsConfigurationService;
            _currentDataService = currentDataService;

            // One ReportCommand is built per provider, and every GetCommands call reuses it. It
            // receives the same security service that the relay's authentication check uses.
            _reportCommand = new ReportCommand(_securityService, reportManager, dataStructService, currentDataService, uiApplicationService, reportWizardFormFactory, reportFileService, sysUserRepository);
        }

        public IEnumerable<IAppCommand> GetCommands()
        {
            var list = new List<IAppCommand>();
            // With no configured description, the list stays empty and no report command is
            // offered.
            var commandDescription = _commandsConfigurationService.GetCommandDescription("Report");
            // CanExecute is checked only when the list is built, so a later change in permission
            // does not add or remove the command here.
            if (commandDescription != null && _reportCommand.CanExecute())
            {
                list.Add(
                    new CommonAppCommand(
                        Owner,
                        commandDescription,
                        new RelayCommand(_reportCommand.Execute, () => _securityService.IsAuthenticated() && !(_currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() is FakeReportEntity)),
                        () =>_currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() != null));
            }

            // Holds zero or one command.
            return list;
        }

        /// <summary>
        /// Same module name as the one given in ReportCommand's SecurityCommand attribute.
        /// </summary>
        public string Owner => "ExpressReportGuiModule";
    }
}
