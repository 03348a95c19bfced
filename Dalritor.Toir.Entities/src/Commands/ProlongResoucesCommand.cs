/*
 * A secured command with no UI that prolongs resources for a real object by handing it to the
 * aircraft GUI commands. The attribute supplies the security name and the description resource
 * key.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("prolong_resources", DescriptionResourceName = "ProlongResources_Caption")]
    public class ProlongResoucesCommand : SecurableGenericCommandWithoutUI<BaseRealToirObject>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public ProlongResoucesCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands)
            : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(BaseRealToirObject context)
        {
            // The object is passed through without any validation in this method.
            _guiAircraftCommands.ProlongResources(context);
        }
    }
}
