using System;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.FlexibleResource;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда доставить ресурс с гибкой справки
    /// </summary>
    [SecurityCommand("flexible_spravka_deliver", DescriptionResourceName = "DeliverResourcesFromFlightCertificateCommand_Caption")]
    public class DeliverCertificateCommand : SecurableGenericCommandWithoutUI<Spravka>
    {
        /// <summary>
        /// Delivers resources from a flexible certificate after an optional caller confirmation.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Хук выполнения команды перед доставкой
        /// </summary>
        public Func<bool> BeforeDeliverHook { get; set; }
        
        /// <summary>
        /// Команда доставить ресурс с гибкой справки
        /// </summary>
        public DeliverCertificateCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(Spravka context)
        {
            // When no hook is set, delivery always proceeds; a hook returning false stops it
            // before any work.
            if (BeforeDeliverHook != null && !BeforeDeliverHook())
            {
                // если хук возвращает false, отменяем дальнейшее выполнение команды
                return;
            }

            _guiAircraftCommands.DeliverCertificate(context);
        }
    }
}
