/*
 * A secured command with no UI and no context that recalculates the standard structure through the
 * aircraft GUI commands. Because it derives from the non-generic base, Execute takes no argument.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("standard_structure_recalculate", DescriptionResourceName = "RecalculateStandardToirStructureCommand_Caption")]
    public class RecalculateStandardToirStructureCommand : SecurableCommandWithoutUI
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public RecalculateStandardToirStructureCommand(
            ISecurityService securityService,
            IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute()
        {
            // With no argument to pass, what is recalculated is decided entirely by the GUI
            // commands.
            _guiAircraftCommands.RecalculateStandardToirStructure();
        }
    }
}
