/*
 * Builds the main window's application commands from configured command descriptions. Four fixed
 * keys are looked up: SaveAll, Disconnect and Exit are placed in the ribbon menu, and Help in the
 * header. A key with no description in the configuration is skipped. Each command found is wrapped
 * with the matching view model command under the owner "MainWindow".
 */
using System.Collections.Generic;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;

namespace Dalritor.Wpf.Controls
{
    public class MainWindowAppCommandProvider : IAppCommandProvider
    {
        private readonly MainWindowViewModel _mainWindowViewModel;
        private readonly ICommandsConfigurationService _commandsConfigurationService;

        public MainWindowAppCommandProvider(MainWindowViewModel mainWindowViewModel, ICommandsConfigurationService commandsConfigurationService)
        {
            _mainWindowViewModel = mainWindowViewModel;
            _commandsConfigurationService = commandsConfigurationService;
        }

        public IEnumerable<IAppCommand> GetCommands()
        {
            // Commands appear in the result in the order they are looked up below, so no more than
            // four are returned.
            List<IAppCommand> result = new List<IAppCommand>();

            var saveAllCommandDescription = _commandsConfigurationService.GetCommandDescription("SaveAll");
            if (saveAllCommandDescription != null)
            {
                result.Add(GetCommonAppCommand(saveAllCommandDescription, _mainWindowViewModel.SaveAllCommand, RibbonPlace.Menu));
            }

            var disconnectCommandDescription = _commandsConfigurationService.GetCommandDescription("Disconnect");
            if (disconnectCommandDescription != null)
            {

                result.Add(GetCommonAppCommand(disconnectCommandDescription, _mainWindowViewModel.DisonnectCommand, RibbonPlace.Menu));
            }


            var exitCommandDescription = _commandsConfigurationService.GetCommandDescription("Exit");
            if (exitCommandDescription != null)
            {
                result.Add(GetCommonAppCommand(exitCommandDescription, _mainWindowViewModel.CloseApplicationCommand, RibbonPlace.Menu));
            }

            var commandDescription = _commandsConfigurationService.GetCommandDescription("Help");
            if (commandDescription != null)
            {
                result.Add(GetCommonAppCommand(commandDescription, _mainWindowViewModel.HelpCommand, RibbonPlace.Header));
            }
    

            return result;
        }

        /// <summary>
        /// Wraps a description and its relay command, taking the label visibility from the
        /// description.
        /// </summary>
        private CommonAppCommand GetCommonAppCommand(Dalritor.Core.DataStruct.EF.CommandDescription commandDescription, Core.RelayCommand command, RibbonPlace ribbonPlace)
        {
            CommonAppCommand commonAppCommand = new CommonAppCommand("MainWindow", commandDescription, command)
                {ShowText = commandDescription.ShowLabel};
            // A large icon applies only to Page placement. GetCommands passes only Menu or Header,
            // so every command built here gets null.
            commonAppCommand.UseLargeIcon = ribbonPlace == RibbonPlace.Page ? commandDescription.UseLargeIcon : (bool?)null;
            return commonAppCommand;
        }

        public string Owner => "";
    }
}
