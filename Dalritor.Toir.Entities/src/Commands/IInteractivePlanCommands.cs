/*
 * Declares two parameterless void commands, each of which shows an interactive plan.
 */
namespace Dalritor.Toir.Entities.Commands
{
	public interface IInteractivePlanCommands
	{
		void ShowInteractivePlanOfTechnicalInspections();

		void ShowInteractivePlanOfRepairs();
	}
}
