/*
 * Editor-form creator for color properties: it supplies a PopupColorEdit whose text shows a hex
 * name, and translates between the packed ARGB integers held by the model and the WPF Color values
 * the editor works with, both in its bindings and in SetValue and GetValue.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class PopupColorEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            var editor = new PopupColorEdit
            {
                DisplayTextConverter = new ColorToHexNameConverter()
            };

            return editor;
        }

        public override string Name =>
            "PopupColorEdit";

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // Replaces the base bindings entirely; an editor that is not a BaseEdit gets no
            // bindings at all.
            if (!(editor is BaseEdit))
                return;
            // The value is converted on the way in and out and written back on every change rather
            // than on focus loss.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding("Value") { Converter = new ArgbColorToWpfColorConverter(), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            editor.SetBinding(BaseEdit.IsReadOnlyProperty, new Binding("ParentViewModel.IsReadOnly"));
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property) =>
            CanUseForType(property.PropertyType);

        public override bool CanUseForType(EntityType entityType) =>
            entityType.SystemType == typeof(Color) ||
            entityType.IsColorType();

        public override void SetValue(FrameworkElement editor, object value)
        {
            var valueEdit = editor as BaseEdit;
            // Expects value to be a nullable int holding the ARGB color.
            valueEdit.EditValue = ArgbColorToWpfColorConverter.Convert((int?)value);
        }

        public override object GetValue(FrameworkElement editor)
        {
            var valueEdit = editor as BaseEdit;
            // EditValue must hold a WPF Color or null for this cast.
            return ArgbColorToWpfColorConverter.ConvertBack((System.Windows.Media.Color?)valueEdit.EditValue);
        }
    }
}
