/*
 * Loads the form's markup and sets DialogResult to true when OK is clicked.
 */
namespace Dalritor.Toir.Controls.CountersAndResources
{
	public partial class EditCountersAndResourcesForm
	{
		public EditCountersAndResourcesForm()
		{
			InitializeComponent();
		}

		private void OkButtonClick(object sender, System.Windows.RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
