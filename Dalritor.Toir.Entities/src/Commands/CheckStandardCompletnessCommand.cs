/*
 * Exposes the completeness check for a BaseStandardToirObject as a command keyed
 * "aiki_std_completness". It differs from the real-object variant only in its context type and the
 * service method it calls.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Проверить комплектность ТВ
    /// </summary>
    [SecurityCommand("aiki_std_completness", DescriptionResourceName = "CheckStandardCompletnessCommand_Caption")]
    public class CheckStandardCompletnessCommand : SecurableGenericCommandWithoutUI<BaseStandardToirObject>
    {
        /// <summary>
        /// Held for the life of the command; every Execute call goes through it.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Проверить комплектность ТВ
        /// </summary>
        public CheckStandardCompletnessCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(BaseStandardToirObject context)
        {
            // The standard object is forwarded without checks, so null handling is up to
            // CheckStandardCompletness.
            _guiAircraftCommands.CheckStandardCompletness(context);
        }
    }
}
