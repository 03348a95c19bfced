/*
 * Code-behind for a date-choosing dialog window. OK and Cancel only set DialogResult to true or
 * false, and in WPF that also closes a window shown with ShowDialog.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.Dialogs.DateChoosingForm
{
    /// <summary>
    /// Логика взаимодействия для DateChoosingForm.xaml
    /// </summary>
    public partial class DateChoosingForm : DXWindow
    {
        public DateChoosingForm()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
