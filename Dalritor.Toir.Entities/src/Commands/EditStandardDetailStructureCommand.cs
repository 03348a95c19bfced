/*
 * A secured command with no UI that edits the structure of a standard object, as opposed to a real
 * one, by delegating to the aircraft GUI commands. The attribute supplies its security name and
 * description resource key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("aircraft_standart_detail_edit_structure", DescriptionResourceName = "EditStandardDetailStructureCommand_Caption")]
    public class EditStandardDetailStructureCommand : SecurableGenericCommandWithoutUI<BaseStandardToirObject>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public EditStandardDetailStructureCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseStandardToirObject context)
        {
            // The standard object is passed through as given; this method makes no check or change
            // of its own.
            _guiAircraftCommands.EditStandardDetailStructure(context);
        }
    }
}
