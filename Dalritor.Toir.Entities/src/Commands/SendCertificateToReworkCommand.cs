using System;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.FlexibleResource;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда отправить справку на доработку
    /// </summary>
    [SecurityCommand("flexible_spravka_send_to_rework", DescriptionResourceName = "SendCertificateToReworkCommand_Caption")]
    public class SendCertificateToReworkCommand : SecurableGenericCommandWithoutUI<Spravka>
    {
        /// <summary>
        /// Sends a certificate back for rework after an optional caller confirmation.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Хук выполнения команды перед отправкой
        /// </summary>
        public Func<bool> BeforeSendHook { get; set; }
        
        /// <summary>
        /// Команда отправить справку на доработку
        /// </summary>
        public SendCertificateToReworkCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(Spravka context)
        {
            // When no hook is set, the command always proceeds.
            if (BeforeSendHook != null && !BeforeSendHook())
            {
                // если хук возвращает false, отменяем дальнейшее выполнение команды
                return;
            }

            _guiAircraftCommands.SendCertificateToRework(context);
        }
    }
}
