/*
 * Wraps reverting a Spravka as a command keyed "flexible_spravka_revert". Unlike the deliver and
 * rework commands it has no hook that can cancel the call, so Execute always reaches the GUI
 * aircraft service.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.FlexibleResource;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команды откаты справки данных источника
    /// </summary>
    [SecurityCommand("flexible_spravka_revert", DescriptionResourceName = "RevertFlightCertificateCommand_Caption")]
    public class RevertCertificateCommand : SecurableGenericCommandWithoutUI<Spravka>
    {
        /// <summary>
        /// Set once, used by every Execute call.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Команды откаты справки данных источника
        /// </summary>
        public RevertCertificateCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(Spravka context)
        {
            // Called unconditionally with whatever Spravka the caller supplies.
            _guiAircraftCommands.RevertCertificate(context);
        }
    }
}
