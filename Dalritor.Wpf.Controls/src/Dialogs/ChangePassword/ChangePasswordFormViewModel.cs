/*
 * Plain settable properties with no change notification: user name, new password and its
 * confirmation, old password, and whether the old one is required.
 */
namespace Dalritor.Wpf.Controls.Dialogs.ChangePassword
{
    public class ChangePasswordFormViewModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PasswordConfirm { get; set; }
        public string OldPassword { get; set; }

        public bool NeedOldPassword { get; set; }
    }
}
