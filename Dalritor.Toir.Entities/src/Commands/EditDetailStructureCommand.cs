/*
 * A secured command with no UI that opens structure editing for a real object by passing it to the
 * aircraft GUI commands. The attribute supplies the security name and the description resource
 * key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aircraft_detail_edit_structure", DescriptionResourceName = "EditDetailStructureCommand_Caption")]
    public class EditDetailStructureCommand : SecurableGenericCommandWithoutUI<BaseRealToirObject>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public EditDetailStructureCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseRealToirObject context)
        {
            // The object is forwarded unchanged; this method does no validation of its own.
            _guiAircraftCommands.EditDetailStructure(context);
        }
    }
}
