/*
 * A secured command with no UI that exchanges one structure element between aircraft by delegating
 * to the aircraft GUI commands. The attribute supplies the security name and the description
 * resource key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aiki_exchange", DescriptionResourceName = "ExchangeAikiBetweenAircraftsCommand_Caption")]
    public class ExchangeAikiBetweenAircraftsCommand : SecurableGenericCommandWithoutUI<BaseElementOfRealToirObjectStructure>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public ExchangeAikiBetweenAircraftsCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseElementOfRealToirObjectStructure context)
        {
            // Only the element is passed on; nothing in this method chooses or checks the other
            // aircraft.
            _guiAircraftCommands.ExchangeAiki(context);
        }
    }
}
