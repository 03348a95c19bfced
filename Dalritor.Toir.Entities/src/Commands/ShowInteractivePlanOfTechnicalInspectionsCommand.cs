/*
 * Opens the interactive plan of technical inspections as a parameterless command keyed
 * "show_interactive_plan_of_technical_inspections" in the "interactive_plan" group. The
 * interactive plan service is stored at construction, and Execute calls it with no context.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда вызова интерактивного плана-графика подготовки а/д
    /// </summary>
    [SecurityCommand("show_interactive_plan_of_technical_inspections", "interactive_plan", DescriptionResourceName = "ShowInteractivePlanOfTechnicalInspectionsCommand_Caption")]
    public class ShowInteractivePlanOfTechnicalInspectionsCommand : SecurableCommandWithoutUI
    {
        /// <summary>
        /// This command uses the interactive plan service rather than the GUI aircraft service.
        /// </summary>
        private readonly IInteractivePlanCommands _interactivePlanCommands;

        /// <summary>
        /// Команда вызова интерактивного плана-графика подготовки а/д
        /// </summary>
        public ShowInteractivePlanOfTechnicalInspectionsCommand(ISecurityService securityService, IInteractivePlanCommands interactivePlanCommands) : base(securityService)
        {
            _interactivePlanCommands = interactivePlanCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute()
        {
            // There are no arguments, so what the plan shows is decided entirely by the service.
            _interactivePlanCommands.ShowInteractivePlanOfTechnicalInspections();
        }
    }
}
