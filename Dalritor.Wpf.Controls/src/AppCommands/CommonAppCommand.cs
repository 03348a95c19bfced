/*
 * Wraps a RelayCommand supplied by the caller as an application command, with an optional callback
 * that decides whether the command is contextable.
 */
using System;
using System.Windows.Media;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.AppCommands
{
		public class CommonAppCommand : AppCommandBase
		{
				private readonly Func<bool> _contextable = () => false;

				public CommonAppCommand(string owner, string name, string caption, ImageSource icon, ImageSource largeIcon, AppCommandPlace place, ToolBarItemType barType, RelayCommand command)
						: base(owner, name, caption, icon, largeIcon, place, barType)
				{
						Command = command;
				}

				/// <summary>
				/// Only this constructor forwards the command's CanExecuteChanged to
				/// EnabledChanged. Commands built with the other constructor never raise
				/// EnabledChanged.
				/// </summary>
				public CommonAppCommand(string owner, CommandDescription commandDescription, RelayCommand command, Func<bool> contextable = null) : base(owner, commandDescription)
				{
						Command = command;
						command.CanExecuteChanged += Command_CanExecuteChanged;
						if (contextable != null) _contextable = contextable;
				}

				private void Command_CanExecuteChanged(object sender, EventArgs e)
				{
						OnEnabledChanged();
				}

				public override RelayCommand Command { get; }

        /// <summary>
        /// The callback is evaluated on every read, so it can reflect the current state; without a
        /// callback the value is false.
        /// </summary>
        public override bool IsContextableCommand => _contextable();
    }
}
