/*
 * Supplies a color picker editor for color-typed properties, converting between the nullable
 * integer ARGB value held by the model and the WPF color the editor displays. The form binding
 * path and the direct SetValue/GetValue pair both go through ArgbColorToWpfColorConverter, so the
 * model always sees the same integer format whichever path writes it.
 */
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
    internal class ColorEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new ColorEdit();
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // The bindings below use BaseEdit dependency properties, so any other editor is left
            // without bindings.
            if (!(editor is BaseEdit))
                return;

            // PropertyChanged pushes each color pick to the view model at once instead of waiting
            // for the editor to lose focus.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding("Value")
                                                          {
                                                          Converter = new ArgbColorToWpfColorConverter(),
                                                              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                                          });
            // Read-only state follows the parent form, so the binding source must expose a
            // ParentViewModel with IsReadOnly.
            editor.SetBinding(BaseEdit.IsReadOnlyProperty, new Binding("ParentViewModel.IsReadOnly"));
        }
        public override string Name
        {
            get
            {
                return "ColorEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            // Accepts both the System.Drawing color type and entity types that the model marks as
            // color types.
            return entityType.SystemType == typeof (Color) || entityType.IsColorType();
        }
        /// <summary>
        /// The value must be a boxed int or null; any other boxed type makes the cast throw.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            (editor as BaseEdit).EditValue = ArgbColorToWpfColorConverter.Convert((int?)value);
        }
        public override object GetValue(FrameworkElement editor)
        {
            // EditValue must hold a WPF Color or null for the cast to succeed.
            return ArgbColorToWpfColorConverter.ConvertBack((System.Windows.Media.Color?)(editor as BaseEdit).EditValue);
        }
    }
}
