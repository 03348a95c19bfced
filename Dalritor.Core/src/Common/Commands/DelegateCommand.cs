/*
 * Wraps an Action as a command: BaseCommand.Execute calls ExecuteCore, which invokes the action,
 * then raises the refresh event if one was given.
 */
using System;
using System.Windows.Media;
using Dalritor.Core.Common.Commands.Interfaces;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// A command that runs a delegate.
    /// </summary>
    public class DelegateCommand : BaseCommand
    {
        private readonly Action _action;

        public DelegateCommand(string id, Action action, ImageSource icon, ImageSource largeIcon, string caption,
            CommandPath path = null, string description = null, CommandRefreshEnum refresh = CommandRefreshEnum.None)
            : base(id, icon, largeIcon, caption, path, description, refresh)
        {
            _action = action;
        }

        protected override void ExecuteCore()
        {
            // An exception from the action leaves Execute before the refresh event is raised.
            _action();
        }
    }
}
