/*
 * Supplies a combo box editor for string-typed properties that acts as free text entry by default
 * and becomes a drop-down list when metadata supplies an item list or the type is "DataType".
 * SetProperty applies the metadata max length, then SetEditor, then the base setup; SetType runs
 * SetEditor and the base setup without the length step. MaskTextEditCreator derives from this
 * class and adds its mask before these steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class StringEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // No drop-down button and unknown values allowed, so without an item list this is
            // plain text entry with incremental filtering.
            return new ComboBoxEdit
                   {
                   IncrementalFiltering = true,
                       AllowDefaultButton = false,
                       ClearSelectionOnBackspace = true,
                       ImmediatePopup = true,
                       AllowNullInput = true,
                       AllowRejectUnknownValues = false
                   };
        }

        public override void SetProperty(FrameworkElement editor, IRuntimePropertyInfo property)
        {
            var comboBoxEdit = editor as ComboBoxEdit;
            if (comboBoxEdit == null)
                return;
            var maxLength = MaxLengthMetaProperty.GetMaxLength(property);
            // A result of -1 leaves the editor's default length; any other non-negative value,
            // including 0, is applied.
            if (maxLength > -1)
            {
                comboBoxEdit.MaxLength = maxLength;
            }
            SetEditor(editor, property, property.PropertyType);
            base.SetProperty(editor, property);

        }

        public override void SetType(FrameworkElement editor, EntityType entityType)
        {
            SetEditor(editor, entityType, entityType);
            base.SetType(editor, entityType);
        }

        private void SetEditor(FrameworkElement editor, IObjectMetaPropertyProvider metaPropertyProvider, EntityType entityType)
        {
            var comboBoxEdit = editor as ComboBoxEdit;
            if (comboBoxEdit == null)
                return;

            // The base flag lets a creator skip the item list metadata.
            if (!IgnoreItemListMetaProperty)
            {
                CustomEnum itemList = ItemListMetaProperty.GetItemList(metaPropertyProvider);
                // Both the Empty instance and a list with zero items leave the editor as free
                // text.
                if (itemList != CustomEnum.Empty && itemList.Count > 0)
                {
                    comboBoxEdit.NullValue = null;
                    comboBoxEdit.NullValueButtonPlacement = EditorPlacement.EditBox;
                    comboBoxEdit.AssignNullValueOnClearingEditText = true;
                    comboBoxEdit.AutoComplete = true;
                    // Items are added to whatever the editor already holds, as plain strings.
                    comboBoxEdit.Items.AddRange(itemList.Cast<string>().ToArray());
                    bool isEditable = ItemListMetaProperty.GetEditable(metaPropertyProvider);
                    // An editable list accepts typed values outside the list; otherwise they are
                    // rejected.
                    comboBoxEdit.AllowRejectUnknownValues = !isEditable;
                    comboBoxEdit.AllowDefaultButton = true;
                }
            }
            // This check runs even after an item list was applied, so for "DataType" these
            // settings win and unknown values are always rejected.
            if (entityType.Name == "DataType")
            {
                comboBoxEdit.NullValue = null;
                comboBoxEdit.NullValueButtonPlacement = EditorPlacement.EditBox;
                comboBoxEdit.AssignNullValueOnClearingEditText = true;
                comboBoxEdit.AutoComplete = true;
                comboBoxEdit.AllowRejectUnknownValues = true;
                comboBoxEdit.AllowDefaultButton = true;

                // Each item pairs an entity type with its caption and is sorted by caption;
                // DisplayMember shows the caption while ValueMember makes the EntityType itself
                // the edit value.
                comboBoxEdit.Items.AddRange(entityType.Model.GetEntityTypes().OrderBy(et => et.GetCaption()).Select(et => new {Value = et, Caption = et.GetCaption()}).ToArray());
                comboBoxEdit.DisplayMember = "Caption";
                comboBoxEdit.ValueMember = "Value";

            }
        }
        /// <summary>
        /// Adds nothing to the base behavior.
        /// </summary>
        protected override void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity, IRuntimePropertyInfo property, string prefix)
        {
            base.SetValue(editor, viewModel, entity, property, prefix);
        }
        public override string Name
        {
            get
            {
                return "StringEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.SystemType == typeof(string);
        }
        /// <summary>
        /// Values pass through unchanged; the editor must be a BaseEdit.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            (editor as BaseEdit).EditValue = value;
        }
        public override object GetValue(FrameworkElement editor)
        {
            return (editor as BaseEdit).EditValue;
        }
    }
}
