/*
 * Represents one row of the rights editor: a right type with nullable allowed and denied flags,
 * plus flags saying whether each can be edited. Setting Allowed or Denied through the properties
 * raises change notification and then asks the parent EditRightsControlViewModel to switch the
 * matching permission. UpdatePermissions writes both flags with notification but without calling
 * SwitchPermission, so the parent can push recomputed values back into the row.
 */
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.Security
{
    public class RightItemViewModel : ViewModelBase
    {
        private readonly EditRightsControlViewModel _parentViewModel;
        private bool? _allowed;
        private bool _canEditAllowed;
        private bool _canEditDenied;
        private bool? _denied;

        public RightItemViewModel(SecurityRightTypes rightTypes, bool? allowed, bool? denied, EditRightsControlViewModel parentViewModel)
        {
            RightTypes = rightTypes;
            _allowed = allowed;
            _denied = denied;
            // The parent must not be null, because the Allowed and Denied setters call it without
            // a check.
            _parentViewModel = parentViewModel;
        }

        public string Name => GetRightTypeDisplayName(RightTypes);


        public SecurityRightTypes RightTypes { get; set; }

        public bool? Allowed
        {
            get => _allowed;
            set
            {
                SetPropertyValue(ref _allowed, value, nameof(Allowed));
                // The parent is called after the field is stored, so it sees the new value, and
                // the call runs on every set whatever SetPropertyValue did.
                _parentViewModel.SwitchPermission(RightTypes, PermissionType.Allowed);
            }
        }

        public bool CanEditAllowed
        {
            get => _canEditAllowed;
            set => SetPropertyValue(ref _canEditAllowed, value, nameof(CanEditAllowed));
        }

        public bool? Denied
        {
            get => _denied;
            set
            {
                SetPropertyValue(ref _denied, value, nameof(Denied));
                _parentViewModel.SwitchPermission(RightTypes, PermissionType.Denied);
            }
        }

        public bool CanEditDenied
        {
            get => _canEditDenied;
            set => SetPropertyValue(ref _canEditDenied, value, nameof(CanEditDenied));
        }

        /// <summary>
        /// Used for updates that must not reach the parent again; contrast with the Allowed and
        /// Denied setters.
        /// </summary>
        public void UpdatePermissions(bool? allowed, bool? denied)
        {
            SetPropertyValue(ref _allowed, allowed, nameof(Allowed));
            SetPropertyValue(ref _denied, denied, nameof(Denied));
        }

        /// <summary>
        /// Only the six listed values have a display name, so any other combination of flags yields
        /// an empty Name.
        /// </summary>
        private string GetRightTypeDisplayName(SecurityRightTypes rightType)
        {
            switch (rightType)
            {
                case SecurityRightTypes.All:
                    return Resources.SecurityRightTypeAll;
                case SecurityRightTypes.Execute:
                    return Resources.SecurityRightTypeExecute;
                case SecurityRightTypes.Read:
                    return Resources.SecurityRightTypeRead;
                case SecurityRightTypes.Write:
                    return Resources.SecurityRightTypeWrite;
                case SecurityRightTypes.ReadWrite:
                    return Resources.SecurityRightTypeReadWrite;
                case SecurityRightTypes.ReadExecute:
                    return Resources.SecurityRightTypeReadExecute;
                default:
                    return string.Empty;
            }
        }
    }
}
