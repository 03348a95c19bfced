/*
 * Supplies a DevExpress CheckEdit for properties whose entity type maps exactly to System.Boolean.
 * The base binding is applied first, then three-state mode follows the parent view model's
 * Mandatory flag. Values move in and out through BaseEdit.EditValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    /// <summary>
    /// Yes/no editor bound to a boolean field.
    /// </summary>
    internal class CheckEditCreator : EditorFormControlCreator
    {
        /// <summary>
        /// A fresh CheckEdit is returned on each call; the view model argument is not consulted.
        /// </summary>
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new CheckEdit();
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            base.SetBinding(editor, property, viewModel, prefix);
            // Three-state (allowing null) only when the field is not mandatory. A mandatory flag
            // can only be true or false.
            editor.SetBinding(CheckEdit.IsThreeStateProperty, new Binding("ParentViewModel.Mandatory")
                                                    {
                                                    Converter = new Converters.BooleanToInvertedBooleanConverter()
                                                    });



        }
        public override string Name
        {
            get
            {
                return "CheckEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            // Eligibility rests solely on the property's type, so every boolean property
            // qualifies.
            return CanUseForType(property.PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            // Exact Type comparison, so a nullable bool type does not match.
            return entityType.SystemType == typeof(bool);
        }
        /// <summary>
        /// Relies on the editor being a BaseEdit such as the one from CreateControl; the value is
        /// assigned unconverted.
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
