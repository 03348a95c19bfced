/*
 * Lets the user pick one member of an enum type in a fixed dialog and turns that pick into an
 * EnumConstantExpression. The constructor fills the drop-down with the enum's values and
 * preselects the first one. The Expression property reads or sets the selection, and the OK and
 * Cancel buttons close the dialog.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using Dalritor.Core.Common.Converters;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;

#endregion

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    public class EnumConstantEditorForm : Form
    {
        private readonly Type _enumType;

        private IContainer components;

        #region Constructors

        public EnumConstantEditorForm(Type enumType)
        {
            InitializeComponent();

            _enumType = enumType;
            // For a type that is not an enum, the list stays empty, so Expression returns null.
            if (enumType.IsEnum)
            {
                foreach (object enumItem in Enum.GetValues(enumType))
                {
                    var item = new ValueListItem
                    {
                        DataValue = enumItem,
                        DisplayText = LocalEnumConverter.ToString(enumType, enumItem)
                    };
                    valueComboEditor.Items.Add(item);
                }

                // Preselecting gives an enum with members a non-null Expression from the start.
                if (valueComboEditor.Items.Count > 0)
                {
                    valueComboEditor.SelectedItem = valueComboEditor.Items[0];
                }
            }
        }

        #endregion

        #region Instance Property

        public EnumConstantExpression Expression
        {
            get
            {
                if ((_enumType == null) || (valueComboEditor.SelectedItem == null))
                {
                    return null;
                }
                // The selected DataValue is unboxed to int and paired with the type stored by the
                // constructor.
                return new EnumConstantExpression((int)valueComboEditor.SelectedItem.DataValue, _enumType);
            }
            set
            {
                foreach (ValueListItem valueListItem in valueComboEditor.Items)
                {
                    // The first matching item is selected; if none matches, the current selection
                    // stays.
                    if (value.Value.Equals(valueListItem.DataValue))
                    {
                        valueComboEditor.SelectedItem = valueListItem;

                        break;
                    }
                }
            }
        }

        #endregion

        #region Override Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// The buttons' DialogResult values make ShowDialog report OK or Cancel, AcceptButton and
        /// CancelButton bind them to Enter and Esc, and DropDownList limits the choice to listed
        /// values.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EnumConstantEditorForm));
            cancelButton = new UltraButton();
            okButton = new UltraButton();
            label1 = new Label();
            valueComboEditor = new UltraComboEditor();
            ((ISupportInitialize)valueComboEditor).BeginInit();
            SuspendLayout();

            cancelButton.AccessibleDescription = null;
            cancelButton.AccessibleName = null;
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.BackgroundImage = null;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Font = null;
            cancelButton.Name = "cancelButton";

            okButton.AccessibleDescription = null;
            okButton.AccessibleName = null;
            resources.ApplyResources(okButton, "okButton");
            okButton.BackgroundImage = null;
            okButton.DialogResult = DialogResult.OK;
            okButton.Font = null;
            okButton.Name = "okButton";

            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            resources.ApplyResources(label1, "label1");
            label1.Font = null;
            label1.Name = "label1";

            valueComboEditor.AccessibleDescription = null;
            valueComboEditor.AccessibleName = null;
            resources.ApplyResources(valueComboEditor, "valueComboEditor");
            valueComboEditor.BackgroundImage = null;
            valueComboEditor.DropDownStyle = DropDownStyle.DropDownList;
            valueComboEditor.Font = null;
            valueComboEditor.Name = "valueComboEditor";
            valueComboEditor.SyncWithCurrencyManager = false;

            AcceptButton = okButton;
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            CancelButton = cancelButton;
            Controls.Add(valueComboEditor);
            Controls.Add(label1);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EnumConstantEditorForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((ISupportInitialize)valueComboEditor).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private UltraButton cancelButton;
        private UltraButton okButton;
        private Label label1;
        private UltraComboEditor valueComboEditor;
    }
}
