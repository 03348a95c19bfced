using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Установить связь между АКИ и АА
    /// </summary>
    [SecurityCommand("aiki_install_on_aiki", DescriptionResourceName = "InstallAikiOnAikiCommand_Caption")]
    public class InstallAikiOnAikitCommand : SecurableGenericCommandWithoutUI<BaseElementOfRealToirObjectStructure>
    {
        /// <summary>
        /// Takes the element to be linked; which counterpart it is linked to is chosen inside the
        /// GUI commands.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;

        /// <summary>
        /// Установить связь между АКИ и АА
        /// </summary>
        public InstallAikiOnAikitCommand(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands) : base(securityService)
        {
            _guiAircraftCommands = guiAircraftCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(BaseElementOfRealToirObjectStructure context)
        {
            // The link is created through the GUI commands.
            _guiAircraftCommands.InstallAikiOnAiki(context);
        }
    }
}
