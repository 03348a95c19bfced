/*
 * Supplies the editor-form control for properties whose entity type is named HoursDuration: a
 * right-aligned DevExpress TextEdit with a regular-expression mask, bound to the layout view
 * model's Value through HoursDurationConverter. CanUseForProperty defers to CanUseForType, so only
 * the property's type name decides. SetValue and GetValue go straight to EditValue; SetValue does
 * nothing and GetValue returns null when the editor is not a BaseEdit.
 */
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Core.DataStruct.CustomModel;
using System.Windows;
using Dalritor.Core.DataStruct.Meta;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class HoursDurationEditCreator : EditorFormControlCreator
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
            // The mask accepts up to six digits or spaces for hours, then up to two digits each
            // for minutes and seconds, separated by fixed unit literals. With MaskSaveLiteral set,
            // those literals stay in EditValue, so the converter receives the whole masked text
            // rather than just the digits.
            return new TextEdit()
            {
                MaskType = MaskType.RegEx,
                MaskBeepOnError = true,
                Mask = @"(\d| ){0,6} ч \d{0,2} мин \d{0,2} сек",
                MaskSaveLiteral = true,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = HorizontalAlignment.Right,
                MaskShowPlaceHolders = false,
            };
        }
        
        public override string Name
        {
            get { return "HoursDurationEdit"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.Name == @"HoursDuration";
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property,
            EditorLayoutViewModel viewModel, string prefix = "")
        {
            // This override does not call base.SetBinding, so the single EditValue binding below
            // is all the binding this creator sets; an editor that is not a BaseEdit gets none.
            if (!(editor is BaseEdit))
            {
                return;
            }

            // PropertyChanged pushes each accepted edit through the converter to Value at once
            // instead of waiting for focus loss.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding(@"Value")
            {
                Converter = new HoursDurationConverter(),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
    }
}
