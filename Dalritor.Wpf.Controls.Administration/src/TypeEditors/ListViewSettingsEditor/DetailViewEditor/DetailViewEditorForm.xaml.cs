using System.Windows;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.DetailViewEditor
{
	/// <summary>
	/// Dialog for the type and filter of a detail table; its DataContext is a DetailViewEditorFormVm.
	/// </summary>
	internal partial class DetailViewEditorForm
	{
		public DetailViewEditorForm()
		{
			InitializeComponent();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
