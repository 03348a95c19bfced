/*
 * A secured command with no UI that deletes one movement-history record by handing it to the
 * aircraft GUI commands. The attribute supplies the security name and the description resource
 * key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.History;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("delete_movement_history", DescriptionResourceName = "DeleteMovementHistoryCommand_Caption")]
    public class DeleteMovementHistoryCommand : SecurableGenericCommandWithoutUI<MovementHistory>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public DeleteMovementHistoryCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(MovementHistory context)
        {
            // The record is forwarded as given; this method does no null check or lookup of its
            // own.
            _guiAircraftCommands.DeleteAikiMovementHistory(context);
        }
    }
}
