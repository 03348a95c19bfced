/*
 * Runs the login window's buttons. OK asks the view model to validate and, if it fails, shows the
 * error and leaves the window open. Otherwise each button closes the window and records its
 * outcome in the view model's DialogResult, where callers read which button ended the dialog.
 */
namespace Dalritor.Wpf.Controls.Dialogs.Login
{
    // Core.X in this file means the core's namespaces, not Dalritor.Wpf.Controls.Core.
    using Core = Dalritor.Core;

    /// <summary>
    /// Interaction logic for LoginForm.xaml
    /// </summary>
    public partial class LoginForm
    {
        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This uses as, so it is null unless DataContext is a LoginFormViewModel.
        /// </summary>
        public LoginFormViewModel ViewModel => DataContext as LoginFormViewModel;

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var err = ViewModel.Validate();
            // A non-null value is the error text shown to the user; null means the input passed.
            if (err != null)
            {
                System.Windows.MessageBox.Show(err, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            Close();
            ViewModel.DialogResult = Core.Components.DalritorDialogResult.Ok;

        }

        private void SettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
            ViewModel.DialogResult = Core.Components.DalritorDialogResult.Settings;
        }

        private void CloseButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {

            Close(); ViewModel.DialogResult = Core.Components.DalritorDialogResult.Cancel;
        }
    }
}
