/*
 * A secured command with no UI that runs the aircraft operation named for GSM, passing the
 * aircraft to the GUI commands. The attribute supplies its security name and description resource
 * key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aircraft_specification_gsm", DescriptionResourceName = "SpecifyAircraftGsmCommand_Caption")]
    public class SpecifyAircraftGsmCommand : SecurableGenericCommandWithoutUI<Aircraft>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public SpecifyAircraftGsmCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(Aircraft context)
        {
            // The aircraft is forwarded unchanged; this method does no validation of its own.
            _guiAircraftCommands.SpecifyAircraftGsm(context);
        }
    }
}
