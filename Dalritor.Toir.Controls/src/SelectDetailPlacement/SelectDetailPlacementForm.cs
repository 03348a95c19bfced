/*
 * Code-behind for a dialog where clicking OK reports a true result to whoever opened it.
 */
using System.Windows;

namespace Dalritor.Toir.Controls.SelectDetailPlacement
{
    public partial class SelectDetailPlacementForm
    {
        public SelectDetailPlacementForm()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // A true result tells the caller the placement choice was confirmed.
            DialogResult = true;
        }
    }
}
