/*
 * Builds the app command that changes the signed-in user's password. It looks the user up through
 * the authentication manager by the current identity's name and passes the user to the edit-user
 * service. The command is enabled only when someone is authenticated and that user's info is not
 * marked as a Windows account.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AdminConsole;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Security
{
    public class ChangePasswordAppCommand : AppCommandBase
    {
        public ChangePasswordAppCommand(CommandDescription commandDescription, ISecurityService securityService, IEditUserService editUserService)
            : base("", commandDescription)
        {
            Command = new RelayCommand(() =>
            {
                IAuthenticationManager manager = securityService.AuthenticationManager;
                IAuthenticationService authenticationService = securityService.AuthenticationService;
                var user = manager.GetUser(authenticationService.Identity.Name);
                editUserService.ChangePassword(user, true);
            }, () =>
            {
                if (!securityService.IsAuthenticated()) return false;

                return !securityService.GetUserInfo(securityService.GetCurrentUserName()).IsWindows;
            });
        }
        
        public override RelayCommand Command { get; }
    }
}
