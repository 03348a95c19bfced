/*
 * Turns automatic planning into a command. The attribute supplies the key
 * "automatic_planning_new2" and a caption resource name. The base class receives the security
 * service, and Execute passes the selected AnyToirObject sequence to the GUI aircraft command
 * service.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда выполнения автоматического планирования АРФ
    /// </summary>
    [SecurityCommand("automatic_planning_new2", DescriptionResourceName = "AutomaticNewPlanningCommand_Caption")]
    public class AutomaticNewPlanningCommand : SecurableGenericCommandWithoutUI<IEnumerable<AnyToirObject>>
    {
        /// <summary>
        /// Assigned once in the constructor; the command does no other work than calling this
        /// service.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Команда выполнения автоматического планирования АРФ
        /// </summary>
        public AutomaticNewPlanningCommand(IGuiAircraftCommands guiAircraftCommands, ISecurityService securityService) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполняет команду
        /// </summary>
        public override void Execute(IEnumerable<AnyToirObject> context)
        {
            // The sequence is passed on unchanged, so it is not enumerated, filtered or checked
            // for null here.
            _guiAircraftCommands.AutomaticPlanningNew(context);
        }
    }
}
