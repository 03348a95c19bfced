/*
 * Exposes the completeness check for one BaseRealToirObject as a command keyed "aiki_completness".
 * The constructor stores the GUI aircraft service, and Execute forwards the object to it.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Проверить комплектность
    /// </summary>
    [SecurityCommand("aiki_completness", DescriptionResourceName = "CheckCompletnessCommand_Caption")]
    public class CheckCompletnessCommand : SecurableGenericCommandWithoutUI<BaseRealToirObject>
    {
        /// <summary>
        /// The only dependency apart from the security service, which goes to the base constructor.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Проверить комплектность
        /// </summary>
        public CheckCompletnessCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(BaseRealToirObject context)
        {
            // No validation happens here, so a null context reaches CheckCompletness as it is.
            _guiAircraftCommands.CheckCompletness(context);
        }
    }
}
