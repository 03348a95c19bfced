/*
 * A secured command with no UI that deletes a group of selected structure elements by passing them
 * to the aircraft GUI commands. Its name is exposed as a public constant so other code can refer
 * to it.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand(COMMAND_NAME, DescriptionResourceName = "DeleteAikisCommand_Caption")]
    public class DeleteAikisCommand : SecurableGenericCommandWithoutUI<IEnumerable<BaseElementOfRealToirObjectStructure>>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Attribute arguments must be compile-time constants, which is why the name is a const
        /// that the attribute above can reuse.
        /// </summary>
        public const string COMMAND_NAME = "aiki_delete";

        public DeleteAikisCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(IEnumerable<BaseElementOfRealToirObjectStructure> context)
        {
            // The whole sequence is forwarded in one call; this method neither checks it for null
            // nor enumerates it.
            _guiAircraftCommands.DeleteAikis(context);
        }
    }
}
