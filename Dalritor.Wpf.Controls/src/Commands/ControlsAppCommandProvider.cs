/*
 * Turns the configured command descriptions into control context commands. A description is kept
 * only when its name parses as a ControlCommandType value. Each kept description becomes a
 * ControlContextAppCommand with an empty owner, and it carries the description's large-icon and
 * label flags.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Commands;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Commands
{
    public class ControlsAppCommandProvider : IAppCommandProvider
    {
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly IUIApplicationService _uiApplicationService;

        public ControlsAppCommandProvider(ICommandsConfigurationService commandsConfigurationService, IUIApplicationService uiApplicationService)
        {
            _commandsConfigurationService = commandsConfigurationService;
            _uiApplicationService = uiApplicationService;
        }

        public IEnumerable<IAppCommand> GetCommands()
        {
            var controlCommandType = new ControlCommandType();

            // TryParse is used only as a filter and its parsed value is discarded. A numeric name
            // such as "1" also passes. The extra flag is true only for the description named
            // "Save".
            return _commandsConfigurationService.GetAllCommandDescriptions().Where(cd => System.Enum.TryParse(cd.Name, false, out controlCommandType))
                .Select(cd => new ControlContextAppCommand(Owner, cd, _uiApplicationService, (cd.Name == "Save")) { UseLargeIcon = cd.UseLargeIcon, ShowText = cd.ShowLabel });
        }

        public string Owner => string.Empty;
    }
}
