/*
 * A secured command with no UI that installs a structure element on an aircraft by delegating to
 * the aircraft GUI commands. The attribute supplies its security name and description resource
 * key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aiki_install", DescriptionResourceName = "InstallAikiOnAircraftCommand_Caption")]
    public class InstallAikiOnAircraftCommand : SecurableGenericCommandWithoutUI<BaseElementOfRealToirObjectStructure>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public InstallAikiOnAircraftCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseElementOfRealToirObjectStructure context)
        {
            // The element is forwarded unchanged; this method performs no checks of its own.
            _guiAircraftCommands.InstallAiki(context);
        }
    }
}
