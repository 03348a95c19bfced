/*
 * A secured command with no UI that runs the second aircraft specification operation by delegating
 * to the aircraft GUI commands. The attribute supplies the security name and the description
 * resource key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aircraft_specification_v2", DescriptionResourceName = "SpecifyAircraftV2Command_Caption")]
    public class SpecifyAircraftV2Command : SecurableGenericCommandWithoutUI<Aircraft>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public SpecifyAircraftV2Command(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(Aircraft context)
        {
            // The aircraft is passed on as given, with no checks in this method.
            _guiAircraftCommands.SpecifyAircraftV2(context);
        }
    }
}
