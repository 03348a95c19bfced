/*
 * A secured command with no UI that runs the second specification operation on one structure
 * element through the aircraft GUI commands. The attribute supplies its security name and
 * description resource key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aiki_specification_v2", DescriptionResourceName = "SpecifyAikiV2Command_Caption")]
    public class SpecifyAikiV2Command : SecurableGenericCommandWithoutUI<BaseElementOfRealToirObjectStructure>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public SpecifyAikiV2Command(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseElementOfRealToirObjectStructure context)
        {
            // The element is passed on unchanged, with no checks in this method.
            _guiAircraftCommands.SpecifyAikiV2(context);
        }
    }
}
