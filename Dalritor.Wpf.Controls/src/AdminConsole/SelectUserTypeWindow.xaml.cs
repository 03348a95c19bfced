using System.Windows;
using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    /// <summary>
    /// Asks which kind of user to add: a user of the program or a domain user.
    /// </summary>
    public partial class SelectUserTypeWindow : DXWindow
    {
        public SelectUserTypeWindow()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SelectUserTypeViewModel;
            if (viewModel != null)
            {
                viewModel.CurrentOption = WindowsUserOption.IsChecked == true ? UserType.Windows : UserType.Dalritor;
            }
            DialogResult = true;
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
