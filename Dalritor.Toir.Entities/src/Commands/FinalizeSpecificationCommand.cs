/*
 * Exposes finalizing a specification for a BaseRealToirObject as a command keyed
 * "aircraft_detail_finalize_specification". The constructor stores the GUI aircraft service, and
 * Execute passes it the object.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Оформить спецификацию
    /// </summary>
    [SecurityCommand("aircraft_detail_finalize_specification", DescriptionResourceName = "FinalizeSpecificationCommand_Caption")]
    public class FinalizeSpecificationCommand : SecurableGenericCommandWithoutUI<BaseRealToirObject>
    {
        /// <summary>
        /// Kept for every call to Execute, since the command has no other state.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Оформить спецификацию
        /// </summary>
        public FinalizeSpecificationCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(BaseRealToirObject context)
        {
            // The context reaches FinalizeSpecification unchanged, null included.
            _guiAircraftCommands.FinalizeSpecification(context);
        }
    }
}
