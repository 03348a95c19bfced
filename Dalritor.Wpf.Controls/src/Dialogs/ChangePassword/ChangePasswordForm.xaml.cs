/*
 * Code-behind for a password-change dialog window. It checks that the new password is not empty
 * and that the confirmation matches it, and OK sets the dialog result to true. Each edit of the
 * password field runs confirmation validation again. This makes a mismatch flagged earlier appear
 * or clear as soon as the first field changes, without touching the confirmation field.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.Dialogs.ChangePassword
{
    /// <summary>
    /// Логика взаимодействия для ChangePasswordForm.xaml
    /// </summary>
    public partial class ChangePasswordForm : DXWindow
    {
        public ChangePasswordForm()
        {
            InitializeComponent();
        }

        private void PasswordConfirmEdit_OnValidate(object sender, ValidationEventArgs e)
        {
            // Null on either side counts as an empty string, so a null confirmation against an
            // empty password is accepted as a match.
            if (((string)e.Value ?? string.Empty) != (PasswordEdit.Text ?? string.Empty))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Properties.Resources.PasswordControl_ConfirmationErrorText;
            }
            else
            {
                e.IsValid = true;
            }
        }

        private void PasswordEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            PasswordConfirmEdit.DoValidate();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void PasswordEdit_OnValidate(object sender, ValidationEventArgs e)
        {
            // The value is read with "as string", so a null or non-string value is treated as
            // empty and rejected.
            if (string.IsNullOrEmpty(e.Value as string))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Properties.Resources.ChangePasswordForm_EmptyPasswordErrorText;
            }
            else
            {
                e.IsValid = true;
            }
        }
    }
}
