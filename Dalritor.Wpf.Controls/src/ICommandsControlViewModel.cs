/*
 * Returns its RelayCommands in a dictionary keyed by string.
 */
using System.Collections.Generic;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls
{
	public interface ICommandsControlViewModel
    {
		Dictionary<string, RelayCommand> GetAllCommands();
	}
}
