/*
 * A secured command with no UI that uninstalls a group of structure elements from the element they
 * are mounted on, through the aircraft GUI commands. Its security name differs from that of the
 * command that uninstalls from an aircraft.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aiki_uninstall_from_aiki", DescriptionResourceName = "UninstallAikiGroupFromAikiCommand_Caption")]
    public class UninstallAikiGroupFromAikiCommand : SecurableGenericCommandWithoutUI<IEnumerable<BaseElementOfRealToirObjectStructure>>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public UninstallAikiGroupFromAikiCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(IEnumerable<BaseElementOfRealToirObjectStructure> context)
        {
            // The whole group is forwarded in one call; this method neither enumerates it nor
            // checks it for null or emptiness.
            _guiAircraftCommands.UninstallAikiFromAiki(context);
        }
    }
}
