/*
 * Code-behind of a dialog for entering a display name and a system name. Two flags hold the latest
 * validation outcome of each field, and each handler recomputes OkButton.IsEnabled from both, so
 * OK is enabled only when both fields are valid. The clear buttons empty a field and mark it
 * invalid, and the edit button switches the view model to manual system-name editing. Handlers
 * read the view model from DataContext, so they expect a SystemNameEditorViewModel there.
 */
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Properties;
using System.Windows;

namespace Dalritor.Wpf.Controls.Editors.SystemNameEditor
{
    /// <summary>
    /// Interaction logic for SystemNameEditor.xaml
    /// </summary>
    public partial class SystemNameEditor : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Both flags start false, so OK stays disabled until each field has passed validation at
        /// least once.
        /// </summary>
        private bool _isDisplayValid;
        private bool _isSystemValid;

        public SystemNameEditor()
        {
            this.InitializeComponent();
        }

        public SystemNameEditorViewModel ViewModel => DataContext as SystemNameEditorViewModel;

        private void DisplayNameCancel_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.DisplayName = string.Empty;
            _isDisplayValid = false;
            OkButton.IsEnabled = _isDisplayValid && _isSystemValid;
        }

        private void SystemNameCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Manual mode is switched on first, because in automatic mode SystemName is derived
            // from DisplayName and the empty value would not show. Turning it on also fills the
            // stored name from the display name, which the next line then overwrites.
            ViewModel.IsSystemNameManualEdit = true;
            ViewModel.SystemName = string.Empty;
            SystemNameEdit.Clear();
            _isSystemValid = false;
            OkButton.IsEnabled = _isDisplayValid && _isSystemValid;
        }

        private void DisplayName_OnValidate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            _isDisplayValid = true;
            // A null value marks the field invalid without showing an error in the editor.
            if (e.Value == null)
            {
                _isDisplayValid = false;
            }
            else if (e.Value.ToString().Contains("."))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default;
                e.ErrorContent = Properties.Resources.SystemNameEditor_Error_DisplayNameContainsDot;
                _isDisplayValid = false;
            }
            OkButton.IsEnabled = _isDisplayValid && _isSystemValid;
        }

        private void SystemName_OnValidate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            _isSystemValid = true;
            // The checks run in order and stop at the first failure: empty text, then a dot, then
            // any text that CorrectSystemName would change.
            if (e.Value == null || e.Value.ToString() == "")
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default;
                e.ErrorContent = Properties.Resources.SystemNameEditor_Error_SystemNameIsEmpty;
                _isSystemValid = false;
            }
            else if (e.Value.ToString().Contains("."))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default;
                e.ErrorContent = Properties.Resources.SystemNameEditor_Error_SystemNameContainsDot;
                _isSystemValid = false;
            }
            else if (e.Value.ToString() != NameGeneratorUtility.CorrectSystemName(e.Value.ToString()))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default;
                e.ErrorContent = Properties.Resources.SystemNameEditor_Error_SystemNameContainsInvalidChars;
                _isSystemValid = false;
            }
            OkButton.IsEnabled = _isDisplayValid && _isSystemValid;
        }

        private void SystemNameEdit_OnClick(object sender, RoutedEventArgs e)
        {
            // In manual mode, SystemName returns the stored value instead of one derived from
            // DisplayName.
            ViewModel.IsSystemNameManualEdit = true;
            OkButton.IsEnabled = _isDisplayValid && _isSystemValid;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
