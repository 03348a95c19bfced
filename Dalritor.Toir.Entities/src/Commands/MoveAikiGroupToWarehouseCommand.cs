/*
 * Sends a group of BaseElementOfRealToirObjectStructure items to a warehouse through a command
 * keyed "aiki_move_to_warehouse". The whole selection is handed to the GUI aircraft service in one
 * call.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Отправить на склад
    /// </summary>
    [SecurityCommand("aiki_move_to_warehouse", DescriptionResourceName = "MoveAikiGroupToWarehouseCommand_Caption")]
    public class MoveAikiGroupToWarehouseCommand : SecurableGenericCommandWithoutUI<IEnumerable<BaseElementOfRealToirObjectStructure>>
    {
        /// <summary>
        /// The only collaborator apart from the security service given to the base.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Отправить на склад
        /// </summary>
        public MoveAikiGroupToWarehouseCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(IEnumerable<BaseElementOfRealToirObjectStructure> context)
        {
            // The sequence goes over as a single argument, so per-item handling, empty input and
            // repeated items are dealt with inside MoveAikiToWarehouse.
            _guiAircraftCommands.MoveAikiToWarehouse(context);
        }
    }
}
