/*
 * Editor-form creator that supplies a plain DevExpress TextEdit for string-typed properties and
 * passes values through its EditValue unchanged.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class TextEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new TextEdit();
        }

        public override string Name =>
            "TextEdit";

        public override bool CanUseForProperty(IRuntimePropertyInfo property) =>
            CanUseForType(property.PropertyType);

        /// <summary>
        /// Only entity types whose system type is System.String match, so CanUseForProperty accepts
        /// exactly those properties.
        /// </summary>
        public override bool CanUseForType(EntityType entityType) =>
            entityType.SystemType == typeof(string);

        public override void SetValue(FrameworkElement editor, object value)
        {
            // The editor must be a BaseEdit; any other element leaves textEdit null.
            var textEdit = editor as BaseEdit;
            textEdit.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var textEdit = editor as BaseEdit;
            return textEdit.EditValue;
        }
    }
}
