/*
 * A secured command with no UI that reverts the movement history of one structure element by
 * delegating to the aircraft GUI commands. The attribute supplies the security name and the
 * description resource key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aiki_revert_movement_history", DescriptionResourceName = "RevertAikiMovementHistoryCommand_Caption")]
    public class RevertAikiMovementHistoryCommand : SecurableGenericCommandWithoutUI<BaseElementOfRealToirObjectStructure>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public RevertAikiMovementHistoryCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseElementOfRealToirObjectStructure context)
        {
            // The element is forwarded as given; this method does not check it for null.
            _guiAircraftCommands.RevertAikiMovementHistory(context);
        }
    }
}
