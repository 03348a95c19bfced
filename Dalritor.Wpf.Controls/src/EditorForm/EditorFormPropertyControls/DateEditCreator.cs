/*
 * Supplies a DevExpress DateEdit for DateTime properties and sets its mask from metadata.
 * SetProperty and SetType both go through SetMetaPropertyProvider, which reads the show-date-time
 * meta property from the property or the type, and then hand off to the base class. Values move
 * through EditValue.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
	internal class DateEditCreator : EditorFormControlCreator
	{
		public override FrameworkElement CreateControl(ViewModels.EditorLayoutViewModel viewModel)
		{
            var edit = new DateEdit()
                           {
                               ValidateOnTextInput = true
                           };
			return edit;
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

		/// <summary>
		/// Works for both a property and a type because both implement IObjectMetaPropertyProvider.
		/// The hard cast expects the editor built by CreateControl.
		/// </summary>
		private void SetMetaPropertyProvider(FrameworkElement editor, IObjectMetaPropertyProvider metaPropertyProvider)
        {
            var dateEdit = (DateEdit)editor;
			dateEdit.MaskType = MaskType.DateTimeAdvancingCaret;
			dateEdit.MaskUseAsDisplayFormat = true;

			// "G" is the .NET general date plus long time pattern and "d" the short date pattern,
			// both resolved against the current culture. MaskUseAsDisplayFormat makes the mask
			// double as the display format, and the date-time branch also sets DisplayFormatString
			// explicitly.
			bool showDateTime = DateFormatMetaProperty.GetShowDateTime(metaPropertyProvider);
            if(showDateTime)
			{
				dateEdit.Mask = "G";
                dateEdit.DisplayFormatString = "G";
			}
			else
			{
				dateEdit.Mask = "d";
			}
		}

		public override string Name
		{
			get { return "DateEdit"; }
		}

		public override bool CanUseForProperty(IRuntimePropertyInfo property)
		{
			return CanUseForType(property.PropertyType);
		}

		public override bool CanUseForType(EntityType entityType)
		{
			return entityType.SystemType == typeof(DateTime);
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
