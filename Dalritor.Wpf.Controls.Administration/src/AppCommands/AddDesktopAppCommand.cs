using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Wpf.Controls.AppCommands
{
	public class AddDesktopAppCommand : AppCommandBase
	{
		public const string COMMAND_NAME = "AddDesktop";

		/// <summary>
		/// Runs the add command of the desktop factory, while the factory allows a new desktop.
		/// </summary>
		public AddDesktopAppCommand(CommandDescription commandDescription, IDesktopCommandFactory desktopCommandFactory)
			: base("WpfControlsModule", commandDescription)
		{
			Command = new RelayCommand(() => desktopCommandFactory.GetAddCommand().Execute(), desktopCommandFactory.CanAddDesktop);
		}

		public override RelayCommand Command { get; }
	}
}
