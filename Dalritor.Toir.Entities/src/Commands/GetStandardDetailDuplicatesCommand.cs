/*
 * Runs the duplicate search for standard details as a parameterless command keyed
 * "get_standard_detail_duplicates". Because it derives from the non-generic base, Execute takes no
 * context, and the service decides what to search.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда проверки ТВ на дубликаты
    /// </summary>
    [SecurityCommand("get_standard_detail_duplicates", DescriptionResourceName = "GetStandardDetailsDuplicatesCommand_Caption")]
    public class GetStandardDetailDuplicatesCommand : SecurableCommandWithoutUI
    {
        /// <summary>
        /// Assigned in the constructor and used only by Execute.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Команда проверки ТВ на дубликаты
        /// </summary>
        public GetStandardDetailDuplicatesCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute()
        {
            // Nothing is passed in, so the scope of the search is set entirely by
            // GetStandardDetailDuplicates.
            _guiAircraftCommands.GetStandardDetailDuplicates();
        }
    }
}
