/*
 * Supplies the editor-form control for properties whose entity type is named YearsDuration: a
 * YearsDurationEdit whose EditValue is bound to the layout view model's Value through
 * YearsDurationConverter. CanUseForProperty defers to CanUseForType, so only the property's type
 * name decides. SetValue and GetValue use EditValue directly; SetValue does nothing and GetValue
 * returns null when the editor is not a BaseEdit.
 */
using DevExpress.Xpf.Editors;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using System.Windows;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.Editors;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class YearsDurationEditCreator : EditorFormControlCreator
    {
        /// <summary>
        /// Установить значение свойства для отображения контролом.
        /// </summary>
        /// <param name="editor">Контрол.</param>
        /// <param name="value">Значение свойства.</param>
        public override void SetValue(FrameworkElement editor, object value)
        {
            if (editor is BaseEdit textEdit)
            {
                textEdit.EditValue = value;
            }
        }

        /// <summary>
        /// Вернуть значение из контрола.
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public override object GetValue(FrameworkElement editor)
        {
            return (editor as BaseEdit)?.EditValue;
        }

        /// <summary>
        /// Задать контрол для отображения.
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // The control is returned without any settings of its own; its value is wired up in
            // SetBinding.
            return new YearsDurationEdit();
        }

        public override string Name
        {
            get { return "YearsDurationEdit"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.Name == @"YearsDuration";
        }

        /// <summary>
        /// Задать привязку значения контрола.
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="property"></param>
        /// <param name="viewModel"></param>
        /// <param name="prefix"></param>
        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property,
            EditorLayoutViewModel viewModel, string prefix = "")
        {
            // Only a BaseEdit has EditValueProperty to bind, so any other editor is left without a
            // binding; base.SetBinding is not called in either case.
            if (!(editor is BaseEdit))
            {
                return;
            }

            // The converter translates between Value and the editor's EditValue, and
            // PropertyChanged sends each accepted change to the source at once instead of on focus
            // loss.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding(@"Value")
            {
                Converter = new YearsDurationConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
    }
}
