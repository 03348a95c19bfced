/*
 * Holds the names edited in the system-name dialog. Until manual editing is on, SystemName is
 * computed from DisplayName through CorrectSystemName and the stored value is ignored, which is
 * why changing DisplayName also announces SystemName. Turning manual mode on seeds the stored
 * value from the current display name and hides the edit button. The parent name is shown only
 * when it is not null.
 */
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Core;
using System.Windows;

namespace Dalritor.Wpf.Controls.Editors.SystemNameEditor
{
    public class SystemNameEditorViewModel : ViewModelBase
    {
        private string _displayName;
        private string _systemName;
        private bool _isSystemNameManualEdit;

        public SystemNameEditorViewModel(string title, string parentName = null)
        {
            Title = title;
            ParentName = parentName;
        }

        public string Title { get; }

        public string ParentName { get; }

        public Visibility ParentNameVisibility => ParentName == null ? Visibility.Collapsed : Visibility.Visible;

        public string DisplayName
        {
            get => _displayName;
            set => SetPropertyValue(ref _displayName, value, "DisplayName", "SystemName");
        }

        public string SystemName
        {
            // In automatic mode a value assigned to SystemName is stored but not returned until
            // manual mode is switched on.
            get => IsSystemNameManualEdit ? _systemName : NameGeneratorUtility.CorrectSystemName(DisplayName);
            set => SetPropertyValue(ref _systemName, value, "SystemName");
        }

        public bool IsSystemNameManualEdit
        {
            get => _isSystemNameManualEdit;
            set
            {
                SetPropertyValue(ref _isSystemNameManualEdit, value, "IsSystemNameManualEdit", "SystemNameEditButtonVisibility");
                if (value)
                {
                    // This runs on every assignment of true, even when already in manual mode, and
                    // replaces any stored name with the corrected display name.
                    SystemName = NameGeneratorUtility.CorrectSystemName(DisplayName);
                }
            }
        }

        public Visibility SystemNameEditButtonVisibility => IsSystemNameManualEdit ? Visibility.Collapsed : Visibility.Visible;
    }
}
