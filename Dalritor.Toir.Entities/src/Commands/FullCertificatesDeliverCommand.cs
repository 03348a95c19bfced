/*
 * A secured command with no UI that starts full certificate delivery. Depending on a flag in its
 * context, it either opens a start-date chooser or delivers directly from a given date, through
 * the aircraft GUI commands.
 */
using System;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    [SecurityCommand("certificates_full_deliver", DescriptionResourceName = "FullCertificatesDeliverCommand_Name")]
    public class FullCertificatesDeliverCommand : SecurableGenericCommandWithoutUI<FullCertificatesDeliverCommandContext>
    {
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        public FullCertificatesDeliverCommand(
            ISecurityService securityService,
            IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        public override void Execute(FullCertificatesDeliverCommandContext context)
        {
            // When the dialog flag is set, StartDate is ignored, and the return keeps the direct
            // delivery below from also running.
            if (context.ShowDateChoosingDialog)
            {
                _guiAircraftCommands.FullCertificatesDeliverWithStartDateChoosingUI();
                return;
            }

            // StartDate may be null and is passed on as is, always with false as the second
            // argument.
            _guiAircraftCommands.FullCertificatesDeliver(context.StartDate, false);
        }
    }

    /// <summary>
    /// A settable holder with no logic of its own; a new instance has the flag false and StartDate
    /// null, so by default it takes the direct path with no date.
    /// </summary>
    public class FullCertificatesDeliverCommandContext
    {
        public bool ShowDateChoosingDialog { get; set; }

        public DateTime? StartDate { get; set; }
    }
}
