/*
 * Specializes the string combo box editor for list-item properties: when the metadata carries a
 * pattern, the editor gets a regular-expression mask, and the value binding runs through a
 * converter built from the property's item separator and maximum item length. It is offered only
 * for string properties whose max item length meta property is set. The mask is applied before the
 * base setup runs, for both properties and types.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class MaskTextEditCreator : StringEditCreator
    {
        public override void SetProperty(FrameworkElement editor, IRuntimePropertyInfo property)
        {
            SetMetaPropertyProvider(editor, property);
            base.SetProperty(editor, property);
        }
        public override void SetType(FrameworkElement editor, EntityType entityType)
        {
            SetMetaPropertyProvider(editor, entityType);
            base.SetType(editor, entityType);
        }
        private void SetMetaPropertyProvider(FrameworkElement editor, IObjectMetaPropertyProvider metaPropertyProvider)
        {
            // Only a ComboBoxEdit, as the base CreateControl builds, receives a mask.
            var maskedTextBox = editor as ComboBoxEdit;
            if (maskedTextBox == null)
                return;
            string maskPattern = null;
            // The pattern is read only when max item length is set; otherwise maskPattern stays
            // null and no mask is applied.
            if (EntityMemberInfo.MaxItemLengthMetaProperty.IsSet(metaPropertyProvider))
            {
                maskPattern = ListItemTypeMetaProperty.GetPattern(metaPropertyProvider);
            }
            if (!maskPattern.IsNullOrWhiteSpace())
            {
                maskedTextBox.MaskType = MaskType.RegEx;
                maskedTextBox.Mask = maskPattern;
                // AllowLeaveEditor lets focus leave the field even when the text does not match
                // the mask.
                maskedTextBox.InvalidValueBehavior = DevExpress.Xpf.Editors.Validation.InvalidValueBehavior.AllowLeaveEditor;
            }
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // Separator and max item length come from the property metadata and are fixed into the
            // converter when the binding is created.
            string separator = ListItemTypeMetaProperty.GetListItemSeparator(property);
            int maxItemLength = ListItemTypeMetaProperty.GetMaxItemLength(property);
            // Replaces the base binding entirely; each keystroke is converted and pushed to the
            // view model.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding("Value")
            {
                Converter = new ListItemTypeValueConterter(separator, maxItemLength),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
            editor.SetBinding(BaseEdit.IsReadOnlyProperty, new Binding("ParentViewModel.IsReadOnly"));
        }
        public override string Name
        {
            get
            {
                return "MaskTextEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            // Requires both a string type and a set max item length.
            return base.CanUseForProperty(property) && EntityMemberInfo.MaxItemLengthMetaProperty.IsSet(property);
        }
    }
}
