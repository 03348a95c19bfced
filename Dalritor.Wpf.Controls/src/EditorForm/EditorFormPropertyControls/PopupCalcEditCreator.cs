/*
 * Editor-form creator that supplies a DevExpress PopupCalcEdit for numeric properties and passes
 * values in and out of it unchanged through EditValue.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class PopupCalcEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new PopupCalcEdit();
        }

        public override string Name =>
            "PopupCalcEdit";

        public override bool CanUseForProperty(IRuntimePropertyInfo property) =>
            CanUseForType(property.PropertyType);

        /// <summary>
        /// Accepts int, long, byte, decimal and double system types, except entity types named Time
        /// or TimeSpan and color types, which are excluded even when stored as a number;
        /// SpinEditCreator applies the same test.
        /// </summary>
        public override bool CanUseForType(EntityType entityType) =>
            entityType.Name != "Time" &&
            entityType.Name != "TimeSpan" &&
            !entityType.IsColorType() &&
            (entityType.SystemType == typeof(int) ||
                entityType.SystemType == typeof(long) ||
                entityType.SystemType == typeof(byte) ||
                entityType.SystemType == typeof(decimal) ||
                entityType.SystemType == typeof(double));

        public override void SetValue(FrameworkElement editor, object value)
        {
            // The editor must be a BaseEdit; any other element leaves editValue null here.
            var editValue = editor as BaseEdit;
            editValue.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var textEdit = editor as BaseEdit;
            return textEdit.EditValue;
        }
    }
}
