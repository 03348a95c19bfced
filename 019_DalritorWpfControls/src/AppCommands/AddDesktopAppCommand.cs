using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.CommandFactories;

namespace Dalritor.Wpf.Controls.AppCommands
{
	public class AddDesktopAppCommand : AppCommandBase
	{
		public const string COMMAND_NAME = "AddDesktop";

		/// <summary>
		/// Has only a getter and no initializer, so it stays null unless a derived class overrides
		/// it.
		/// </summary>
		public override RelayCommand Command { get; }
	}
}
