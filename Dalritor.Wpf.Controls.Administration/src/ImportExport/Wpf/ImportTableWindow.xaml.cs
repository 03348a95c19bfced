/*
 * Code-behind for the table choice dialog: Cancel closes it with a false result and Next with a
 * true one. The window keeps no state of its own.
 */
using System.Windows;


namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
    internal partial class ImportTableWindow
    {
        public ImportTableWindow()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
