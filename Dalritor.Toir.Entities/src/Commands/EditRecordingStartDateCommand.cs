/*
 * Exposes editing of the recording start date of a BaseRealToirObject as a command keyed
 * "aircraft_detail_edit_rec_start_date". Execute forwards the object to the GUI aircraft service,
 * which does the work.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Редактировать дату начала записи
    /// </summary>
    [SecurityCommand("aircraft_detail_edit_rec_start_date", DescriptionResourceName = "EditRecordingStartDate_Caption")]
    public class EditRecordingStartDateCommand : SecurableGenericCommandWithoutUI<BaseRealToirObject>
    {
        /// <summary>
        /// The single collaborator that does the work of the command.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Редактировать дату начала записи
        /// </summary>
        public EditRecordingStartDateCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(BaseRealToirObject context)
        {
            // Any dialog, validation or saving belongs to EditRecordingStartDate; this method only
            // delegates to it.
            _guiAircraftCommands.EditRecordingStartDate(context);
        }
    }
}
