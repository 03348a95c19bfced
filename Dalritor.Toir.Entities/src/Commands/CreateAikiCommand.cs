/*
 * Exposes creation from a Warehouse as a command keyed "aiki_create". The GUI aircraft service is
 * stored at construction, and Execute hands it the warehouse.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Создать АА и АКИ
    /// </summary>
    [SecurityCommand("aiki_create", DescriptionResourceName = "CreateAandC_Caption")]
    public class CreateAikiCommand : SecurableGenericCommandWithoutUI<Warehouse>
    {
        /// <summary>
        /// Set by the constructor and never reassigned.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Создать АА и АКИ
        /// </summary>
        public CreateAikiCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(Warehouse context)
        {
            // The warehouse context is passed through with no checks or transformation.
            _guiAircraftCommands.CreateAiki(context);
        }
    }
}
