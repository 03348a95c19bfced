/*
 * Obsolete editor-form creator that supplies a PopupImageEdit for properties typed as
 * System.Drawing.Image or byte arrays, passing values through EditValue unchanged in SetValue and
 * GetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    [Obsolete]
    public class PopupImageEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new PopupImageEdit();
        }

        public override string Name =>
            "PopupImageEdit";

        public override bool CanUseForProperty(IRuntimePropertyInfo property) =>
            CanUseForType(property.PropertyType);

        public override bool CanUseForType(EntityType entityType) =>
            entityType.SystemType == typeof(System.Drawing.Image) ||
            entityType.SystemType == typeof(byte[]);

        public override void SetValue(FrameworkElement editor, object value)
        {
            // The editor must be a BaseEdit.
            var editValue = editor as BaseEdit;
            editValue.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var valueEdit = editor as BaseEdit;
            return valueEdit.EditValue;
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // The base bindings are set first so the EditValue binding set next replaces any
            // binding the base placed on that property, since a new binding on a dependency
            // property overrides the previous one.
            base.SetBinding(editor, property, viewModel, prefix);

            // Values reach the editor through ByteArrayToImageSourceConverter and are written back
            // on every change.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding("Value") { Converter = new ByteArrayToImageSourceConverter(), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }
    }
}
