using System;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    ///     Команда создания справки для выбранного воздушного судна и выбранного шаблона
    /// </summary>
    [SecurityCommand("aircraft_certificate_create", DescriptionResourceName = "CreateCertificateCommand_Caption")]
    public class CreateCertificateCommand : SecurableGenericCommandWithoutUI<Tuple<Aircraft, SpravkaTipovaya>>
    {
        /// <summary>
        /// The context pairs the target aircraft (Item1) with the template certificate (Item2).
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        ///     Команда создания справки для выбранного воздушного судна и выбранного шаблона
        /// </summary>
        public CreateCertificateCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(
            securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        ///     Выполнить команды
        /// </summary>
        public override void Execute(Tuple<Aircraft, SpravkaTipovaya> context)
        {
            // A null tuple throws NullReferenceException here; null items are passed on unchanged.
            _guiAircraftCommands.CreateCertificate(context.Item1, context.Item2);
        }
    }
}
