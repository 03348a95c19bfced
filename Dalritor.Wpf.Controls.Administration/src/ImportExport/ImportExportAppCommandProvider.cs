/*
 * Exposes one import action to the application's command system. The constructor wraps an
 * ImportCommand in a RelayCommand that imports into the source repository of the current data's
 * entity list. GetCommands publishes that relay command as an app command only when the
 * configuration service holds a description for the Import command name. Label and icon size are
 * taken from that description.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.ImportExport.Import;
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.ImportExport
{
    public class ImportExportAppCommandProvider : IAppCommandProvider
    {
        private readonly ICurrentDataService _currentDataService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;

        public RelayCommand ImportCommand;

        public ImportExportAppCommandProvider(ImportProvider importProvider, IModelLogService modelLogService,
            ISecurityService securityService, ICurrentDataService currentDataService, ICommandsConfigurationService commandsConfigurationService)
        {
            _currentDataService = currentDataService;
            _commandsConfigurationService = commandsConfigurationService;

            var importCommand = new ImportCommand(importProvider, modelLogService);
            // The command is enabled only when an entity list exists, the security service allows
            // adding data to it, and its item entity type is exactly ReferenceModelEntityType.
            // Because the check compares GetType() for equality, subclasses of that type are
            // rejected.
            ImportCommand = new RelayCommand(() => importCommand.Execute(currentDataService.GetCurrentData().EntityListContext.Source),
                () => currentDataService.GetCurrentData()?.EntityListContext != null &&
                      (currentDataService.GetCurrentData().EntityListContext.Source.CanAddData(securityService)) &&
                      currentDataService.GetCurrentData().EntityListContext.Source.Settings.CollectionItemEntityType.GetType() == typeof(ReferenceModelEntityType));
        }

        public IEnumerable<IAppCommand> GetCommands()
        {
            List<IAppCommand> res = new List<IAppCommand>();

            var commandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Import.ToString());
            // With no configured description the returned list is empty, so no import command is
            // offered.
            if (commandDescription != null)
            {
                res.Add(new EntityContextAppCommand(Owner, commandDescription,
                        _currentDataService, ImportCommand) { ShowText = commandDescription.ShowLabel, UseLargeIcon = commandDescription.UseLargeIcon });
            }

            return res;
        }

        public string Owner
        {
            get
            {
                // The Owner value is passed to each app command created in GetCommands.
                return "WpfControlsModule";
            }
        }
    }
}
