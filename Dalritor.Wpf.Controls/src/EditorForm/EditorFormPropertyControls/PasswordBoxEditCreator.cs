/*
 * Supplies a masked DevExpress PasswordBoxEdit for entity types named Password, matched by name
 * rather than by system type. SetProperty and SetType both apply the MaxLength meta property from
 * the property or the type before the base handling runs. Values pass through EditValue.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
	public class PasswordBoxEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(ViewModels.EditorLayoutViewModel viewModel)
        {
            return new PasswordBoxEdit();
        }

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
			var passwordBoxEdit = (PasswordBoxEdit) editor;

			// Only positive lengths are applied, so 0 or a negative value leaves the control's own
			// limit in place. For example, a value of 20 caps input at 20 characters.
			int maxLength = MaxLengthMetaProperty.GetMaxLength(metaPropertyProvider);
			if (maxLength > 0)
			{
				passwordBoxEdit.MaxLength = maxLength;
			}
		}

		public override string Name
        {
            get { return "PasswordBoxEdit"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            // Compares the EntityType name, so any type called Password gets this editor whatever
            // its underlying system type.
            return entityType.Name == "Password";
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
