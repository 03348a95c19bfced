/*
 * Supplies the editor-form control for enum-typed properties: a DevExpress ComboBoxEdit whose item
 * list holds every value of the enum. SetType fills the list from the declared type when that type
 * is a concrete enum. SetValue fills it again from the runtime type of the incoming value, which
 * covers properties declared as the abstract Enum class. Values pass to and from the control
 * through EditValue.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
	internal class ComboBoxEditCreator : EditorFormControlCreator
	{
		public override FrameworkElement CreateControl(ViewModels.EditorLayoutViewModel viewModel)
		{
			var edit = new ComboBoxEdit();
			edit.StyleSettings = new ComboBoxStyleSettings();
			return edit;
		}

		public override void SetProperty(FrameworkElement editor, IRuntimePropertyInfo property)
		{
			// Fills the item list from the property's declared type before the base handling runs.
			SetType(editor, property.PropertyType);
			base.SetProperty(editor, property);
		}

		public override void SetType(FrameworkElement editor, EntityType entityType)
		{
			// The choice list comes from the declared enum type; if the type is the bare Enum
			// class rather than a concrete enum, the list is left to SetValue.
			if (entityType.SystemType.IsEnum)
			{
				var values = Enum.GetValues(entityType.SystemType);

				var comboBoxEdit = editor as ComboBoxEdit;
				if (comboBoxEdit != null)
				{
					comboBoxEdit.ItemsSource = values;
				}
			}

			base.SetType(editor, entityType);
		}

		public override string Name
		{
			get { return "ComboBoxEdit"; }
		}

		public override bool CanUseForProperty(IRuntimePropertyInfo property)
		{
			return CanUseForType(property.PropertyType);
		}

		public override bool CanUseForType(EntityType entityType)
		{
			// Matching typeof(Enum) as well lets properties typed as the abstract Enum class use
			// this editor, not only concrete enums.
			return entityType.SystemType == typeof(Enum) || entityType.SystemType.IsEnum;
		}

		public override void SetValue(FrameworkElement editor, object value)
		{
			if (value != null)
			{
				// Uses the value's runtime type, so the list holds all members of the value's
				// concrete enum even when the declared type was the abstract Enum. A null value
				// leaves any earlier list in place.
				var values = Enum.GetValues(value.GetType());

				var comboBoxEdit = editor as ComboBoxEdit;
				if (comboBoxEdit != null)
				{
					comboBoxEdit.ItemsSource = values;
				}
			}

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
