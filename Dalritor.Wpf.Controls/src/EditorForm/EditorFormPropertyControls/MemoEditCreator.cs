/*
 * Supplies a DevExpress multi-line MemoEdit for string and char-array properties. Type setup and
 * binding are left to the base class, and values move directly through EditValue.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class MemoEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(ViewModels.EditorLayoutViewModel viewModel)
        {
            return new MemoEdit();
        }

        public override string Name
        {
            get { return "MemoEdit"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            // Only exact type matches count. A char[] value is handed to EditValue as it is, with
            // no conversion to string.
            return entityType.SystemType == typeof(string) ||
                   entityType.SystemType == typeof(char[]);
        }

        public override void SetValue(FrameworkElement editor, object value)
        {
            var baseEdit = editor as BaseEdit;
            baseEdit.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var baseEdit = editor as BaseEdit;
            return baseEdit.EditValue;
        }
    }
}
