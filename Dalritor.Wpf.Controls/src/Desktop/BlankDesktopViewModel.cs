/*
 * View model for an empty desktop that reads once, at construction, whether a desktop can be
 * added, and wraps the factory's add command in an ICommand.
 */
using System.Windows.Input;
using Dalritor.Core.Common.Commands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.CommandFactories;

namespace Dalritor.Wpf.Controls.Desktop
{
    public class BlankDesktopViewModel
    {
        public BlankDesktopViewModel(IDesktopCommandFactory desktopCommandFactory)
        {
            CanAddNewDesktop = desktopCommandFactory.CanAddDesktop();
            // A new add command is fetched from the factory on every execution.
            CreateNewDesktopCommand = new ActionCommand(() => ((BaseCommand)desktopCommandFactory.GetAddCommand(true, true)).Execute());
        }

        public ICommand CreateNewDesktopCommand { get; }

        public bool CanAddNewDesktop { get; }
    }
}
