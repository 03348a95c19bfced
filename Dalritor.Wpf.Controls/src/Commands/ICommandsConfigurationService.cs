/*
 * Declares lookup of a CommandDescription by name and retrieval of all descriptions.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Wpf.Controls.Commands
{
	public interface ICommandsConfigurationService
	{
		CommandDescription GetCommandDescription(string name);
		IEnumerable<CommandDescription> GetAllCommandDescriptions();
	}
}
