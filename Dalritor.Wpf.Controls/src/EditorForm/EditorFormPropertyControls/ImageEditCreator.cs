/*
 * Supplies a DevExpress ImageEdit for properties typed as System.Drawing.Image or as byte arrays.
 * SetBinding replaces the base binding: it gives the editor its own EditorLayoutViewModel for the
 * prefixed property and binds the control's Source two-way to that model's Value through
 * ImageBitmapConverter. The stored image or bytes are therefore converted to a displayable source
 * and back on each change.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
	[Obsolete]
	internal class ImageEditCreator : EditorFormControlCreator
	{
		public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
		{
			return new ImageEdit { Stretch = Stretch.Uniform };
		}

		protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel parentViewModel, string prefix = "")
		{
			var viewModel = new EditorLayoutViewModel(parentViewModel, prefix + property.Name);
			editor.DataContext = viewModel;
			// The PropertyChanged trigger pushes each new image back to the view model at once,
			// rather than waiting until focus is lost.
			editor.SetBinding(ImageEdit.SourceProperty,
							  new Binding("Value")
											  {
												  Converter = new ImageBitmapConverter(),
												  Mode = BindingMode.TwoWay,
												  UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
											  });
		}

		public override string Name
		{
			get { return "ImageEdit"; }
		}

		public override bool CanUseForProperty(IRuntimePropertyInfo property)
		{
			return CanUseForType(property.PropertyType);
		}

		public override bool CanUseForType(EntityType entityType)
		{
			return entityType.SystemType == typeof(System.Drawing.Image) ||
			       entityType.SystemType == typeof(byte[]);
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
