using System.Windows;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.CalculatedColumnEditor
{
	/// <summary>
	/// Dialog for the caption, result type and formula of a calculated column; its DataContext is
	/// a CalculatedColumnEditorFormVm.
	/// </summary>
	internal partial class CalculatedColumnEditorForm
	{
		public CalculatedColumnEditorForm()
		{
			InitializeComponent();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
