/*
 * Splash window that shows a version label and a progress bar and takes its view model and UI
 * culture from the caller. It closes itself only after its fade storyboard finishes:
 * CloseSplashScreen starts the storyboard, and the Completed handler unsubscribes before calling
 * Close.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.DXSplashScreen
{
    public partial class MainSplashScreenWindow : Window, ISplashScreen
    {
        public MainSplashScreenWindow()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because the storyboard resource is loaded by
            // that call.
            board.Completed += OnAnimationCompleted;
        }

        // The fade storyboard is a window resource, so the markup generates no field for it.
        private Storyboard board => (Storyboard)Resources["board"];

        public void SetVersion(string version)
        {
            Version.Text = @"version " + version;
        }

        public void Progress(double value)
        {
            progressBar.Value = value;
        }

        public void CloseSplashScreen()
        {
            board.Begin(this);
        }

        public void SetProgressState(bool isIndeterminate)
        {
            progressBar.IsIndeterminate = isIndeterminate;
        }

        private void OnAnimationCompleted(object sender, EventArgs e)
        {
            board.Completed -= OnAnimationCompleted;
            Close();
        }

        public void SetDataContext(MainSplashScreenWindowViewModel viewModel)
        {
            DataContext = viewModel;
        }

        public void SetUICulture(CultureInfo uiCulture)
        {
            // Sets the culture on the window's dispatcher thread, so later culture-dependent
            // lookups on that thread use it.
            Dispatcher.Thread.CurrentUICulture = uiCulture;
        }
    }
}
