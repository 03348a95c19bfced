/*
 * Supplies the security-related app commands, built from the services given to the constructor.
 * GetCommands looks up the description configured under the key ChangePassword and adds a
 * ChangePasswordAppCommand only when that description exists, so the list is otherwise empty.
 */
using System.Collections.Generic;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AdminConsole;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;

namespace Dalritor.Wpf.Controls.Security
{
    public class SecurityControlsAppCommandProvider : IAppCommandProvider
    {
        private readonly ISecurityService _securityService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly IEditUserService _editUserService;

        public SecurityControlsAppCommandProvider(ISecurityService securityService, ICommandsConfigurationService commandsConfigurationService, IEditUserService editUserService)
        {
            _securityService = securityService;
            _commandsConfigurationService = commandsConfigurationService;
            _editUserService = editUserService;
        }

        #region IAppCommandsProvider Members

        /// <summary>
        /// A new list and new command instances are created on every call.
        /// </summary>
        public IEnumerable<IAppCommand> GetCommands()
        {
            var cmds = new List<IAppCommand>();
            var changePasswordCommand = _commandsConfigurationService.GetCommandDescription("ChangePassword");
            if (changePasswordCommand != null)
            {
                cmds.Add(new ChangePasswordAppCommand(changePasswordCommand, _securityService, _editUserService));
            }

            return cmds;
        }

        /// <summary>
        /// Commands from this provider report an empty owner string.
        /// </summary>
        public string Owner => "";

        #endregion
    }
}
