/*
 * Wraps a password editor and a confirmation editor behind two dependency properties, IsReadOnly
 * and EditValue. IsReadOnly is copied to both editors whenever it changes. A value set on
 * EditValue from outside is written into both editors, while typing in PasswordEdit pushes the new
 * value back into EditValue and re-runs validation of the confirmation editor. The private flag
 * keeps these two directions from feeding each other. Validation marks the confirmation invalid
 * when its text differs from the password, and the password invalid when IsMandatory is set and it
 * is empty.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Editors;

using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    /// <summary>
    /// Interaction logic for PasswordControl.xaml
    /// </summary>
    public partial class PasswordControl : UserControl
    {
        #region Fields

        #region Public Static

        #region DependencyProperties

        /// <summary>
        /// Changing this flag updates the read-only state of both inner editors through
        /// IsReadOnlyProperty_Changed.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
                    "IsReadOnly",
                    typeof(bool),
                    typeof(PasswordControl),
                    new FrameworkPropertyMetadata(false, IsReadOnlyProperty_Changed));

        /// <summary>
        /// Defaults to an empty string; values set from outside are copied into both editors by
        /// EditValueProperty_Changed.
        /// </summary>
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue",
            typeof(object),
            typeof(PasswordControl),
            new FrameworkPropertyMetadata(string.Empty, EditValueProperty_Changed));

        #endregion

        #endregion

        #region Private

        #region Constants

        private const string IS_READ_ONLY_PROPERTY_NAME = "IsReadOnly";

        private const string EDIT_VALUE_PROPERTY_NAME = "EditValue";

        #endregion

        #region Fields

        /// <summary>
        /// The property is used so the EditValueChanged handler would not execute when Dependency property value changed
        /// </summary>
        private bool _ignoreEditValuePropertyChanged;

        #endregion

        #endregion

        #endregion

        #region Constructors

        public PasswordControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Read only by PasswordEdit_OnValidate; as a plain CLR property it cannot be the target of
        /// a binding.
        /// </summary>
        public bool IsMandatory { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Static

        private static void IsReadOnlyProperty_Changed(DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            PasswordControl c = (PasswordControl) sender;
            c.PasswordEdit.IsReadOnly = (bool) args.NewValue;
            c.PasswordConfirmEdit.IsReadOnly = (bool) args.NewValue;
        }

        private static void EditValueProperty_Changed(DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            PasswordControl c = (PasswordControl) sender;
            // Handler is executed right after dependency property is set.
            // We avoid executing the handler, because we need to validate the PasswordEdit
            if (c._ignoreEditValuePropertyChanged)
            {
                c._ignoreEditValuePropertyChanged = false;
                return;
            }

            // Detaching first stops the assignment below from raising
            // PasswordEdit_OnEditValueChanged, which would write the same value back into
            // EditValue.
            c.PasswordEdit.EditValueChanged -= c.PasswordEdit_OnEditValueChanged;
            c.PasswordEdit.EditValue = args.NewValue;
            c.PasswordConfirmEdit.EditValue = args.NewValue;
            c.PasswordEdit.EditValueChanged += c.PasswordEdit_OnEditValueChanged;
        }

        #endregion

        #region Instance

        private void PasswordConfirmEdit_OnValidate(object sender, ValidationEventArgs e)
        {
            // Null on either side is treated as an empty string, so a null confirmation matches a
            // null password text.
            if (((string)e.Value ?? string.Empty) != (this.PasswordEdit.Text ?? string.Empty))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Dalritor.Wpf.Controls.Properties.Resources.PasswordControl_ConfirmationErrorText;
            }
            else
                e.IsValid = true;
        }

        private void PasswordEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Set before SetValue so the property callback it triggers skips copying the value
            // back into the editors and clears the flag again.
            this._ignoreEditValuePropertyChanged = true;
            this.SetValue(EditValueProperty, e.NewValue);
            // Re-checks the confirmation against the new password, so a confirmation that matched
            // before now shows an error if it differs.
            this.PasswordConfirmEdit.DoValidate();
        }

        private void PasswordEdit_OnValidate(object sender, ValidationEventArgs e)
        {
            // A value that is not a string gives null here and so counts as empty.
            if ((this.IsMandatory) && string.IsNullOrEmpty(e.Value as string))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Dalritor.Wpf.Controls.Properties.Resources.ChangePasswordForm_EmptyPasswordErrorText;
            }
            else
                e.IsValid = true;
        }

        #endregion

        #endregion
    }
}
