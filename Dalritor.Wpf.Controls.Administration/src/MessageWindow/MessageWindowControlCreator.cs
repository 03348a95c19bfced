/*
 * Creates message window controls for the main window, all sharing the one view model given to the
 * constructor, so each new control shows the same messages and script state. The presenter name
 * and caption come from the DataPresenterControl attribute on this class.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.Extensions;
using Dalritor.Core.Module;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    /// <summary>
    /// Creates the message window: the system messages and the script console of the
    /// administrator.
    /// </summary>
    [DataPresenterControl(30, "MessageWindow_Wpf", "Системные сообщения")]
    public class MessageWindowControlCreator : ISingletonViewCreator<MessageWindowControl>
    {
        private readonly MessageWindowViewModel _viewModel;

        public MessageWindowControlCreator(MessageWindowViewModel viewModel, IUIApplicationService uiApplicationService, ICommandsConfigurationService commandsConfigurationService)
        {
            _viewModel = viewModel;
            // ToolBarCommand stays null when the commands configuration has no description under
            // this presenter name.
            var toolBarCommandDescription = commandsConfigurationService.GetCommandDescription(PresenterName);
            if (toolBarCommandDescription != null)
            {
                ToolBarCommand = new PresenterAppCommand<MessageWindowControl>(uiApplicationService, this, toolBarCommandDescription);
            }
        }

        /// <summary>
        /// The name is read from the attribute on each call, so changing the attribute also changes
        /// the key used to look up the toolbar command.
        /// </summary>
        public string PresenterName => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Name;

        public string PresenterCaption => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Caption;

        public bool CreateImmediately => false;

        public DockStyle DefaultDockStyle => DockStyle.Bottom;

        public IAppCommand ToolBarCommand { get; }

        public MessageWindowControl CreateModulePresenter()
        {
            // Every control gets the same view model, so reopening the window keeps its content.
            return new MessageWindowControl { DataContext = _viewModel };
        }
    }
}
