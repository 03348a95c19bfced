using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Оформление карты учета выполнения работ в стандартном варианте
    /// </summary>
    [SecurityCommand("edit_std_certificate", DescriptionResourceName = "CreateStandardCertificateCommand_Caption")]
    public class CreateStandardCertificateCommand : SecurableGenericCommandWithoutUI<StandardAircraftModification>
    {
        /// <summary>
        /// Works on one standard aircraft modification record.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Оформление карты учета выполнения работ в стандартном варианте
        /// </summary>
        public CreateStandardCertificateCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(StandardAircraftModification context)
        {
            // Creates the work record card for the given modification.
            _guiAircraftCommands.CreateStandardCertificate(context);
        }
    }
}
