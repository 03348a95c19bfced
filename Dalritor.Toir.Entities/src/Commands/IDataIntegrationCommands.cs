/*
 * Declares one parameterless command with no return value, so its outcome shows only through side
 * effects.
 */
namespace Dalritor.Toir.Entities.Commands
{
	public interface IDataIntegrationCommands
	{
		void ImportDataFromAlfaSalary();
	}
}
