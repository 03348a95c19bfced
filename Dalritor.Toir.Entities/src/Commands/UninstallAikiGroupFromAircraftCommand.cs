/*
 * A secured command with no UI that uninstalls a group of structure elements from an aircraft
 * through the aircraft GUI commands. The class name says Group, but the description resource key
 * does not.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aiki_uninstall", DescriptionResourceName = "UninstallAikiFromAircraftCommand_Caption")]
    public class UninstallAikiGroupFromAircraftCommand : SecurableGenericCommandWithoutUI<IEnumerable<BaseElementOfRealToirObjectStructure>>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public UninstallAikiGroupFromAircraftCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(IEnumerable<BaseElementOfRealToirObjectStructure> context)
        {
            // The whole sequence is handed over in one call; this method neither enumerates it nor
            // checks it for null or emptiness.
            _guiAircraftCommands.UninstallAiki(context);
        }
    }
}
