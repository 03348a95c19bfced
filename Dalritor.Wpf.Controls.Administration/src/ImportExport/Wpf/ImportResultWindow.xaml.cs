/*
 * Shows an import result; OK closes the window with a true dialog result.
 */
using System.Windows;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	/// <summary>
	///     Логика взаимодействия для ImportResultWindow.xaml
	/// </summary>
	internal partial class ImportResultWindow
	{
		public ImportResultWindow()
		{
			InitializeComponent();
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}
	}
}
