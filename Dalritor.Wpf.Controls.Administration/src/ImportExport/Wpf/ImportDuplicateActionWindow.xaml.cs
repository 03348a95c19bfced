/*
 * Each button writes its action into the view model and closes the window. DialogResult is never
 * set, so the caller has to read ViewModel.DuplicateActionType instead of the dialog result.
 */
using System.Windows;
using Dalritor.Wpf.Controls.ImportExport.Import;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	/// <summary>
	///     Логика взаимодействия для ImportDuplicateActionWindow.xaml
	/// </summary>
	internal partial class ImportDuplicateActionWindow
	{
		public ImportDuplicateActionWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The DataContext must already be an ImportDuplicateActionViewModel when a button is
		/// clicked.
		/// </summary>
		private ImportDuplicateActionViewModel ViewModel => (ImportDuplicateActionViewModel) DataContext;

		private void AddButton_Click(object sender, RoutedEventArgs e)
		{
			ViewModel.DuplicateActionType = DuplicateActionType.Add;
			Close();
		}

		private void IgnoreButton_Click(object sender, RoutedEventArgs e)
		{
			ViewModel.DuplicateActionType = DuplicateActionType.Ignore;
			Close();
		}

		private void UpdateButton_Click(object sender, RoutedEventArgs e)
		{
			ViewModel.DuplicateActionType = DuplicateActionType.Update;
			Close();
		}
	}
}
