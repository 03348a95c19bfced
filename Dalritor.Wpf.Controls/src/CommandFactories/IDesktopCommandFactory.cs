/*
 * Declares desktop operations: building DelegateCommands to add a desktop or make one the default,
 * showing a DesktopEntity, and checking whether a desktop can be added.
 */
using Dalritor.Core.Common.Commands;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Wpf.Controls.CommandFactories
{
	public interface IDesktopCommandFactory
	{
		DelegateCommand GetAddCommand(bool showImmediately = true, bool closeBlankDesktop = true);
		DelegateCommand GetMakeDefaultCommand(DesktopEntity desktop);
		void ShowDesktop(DesktopEntity entity);
		bool CanAddDesktop();
	}
}
