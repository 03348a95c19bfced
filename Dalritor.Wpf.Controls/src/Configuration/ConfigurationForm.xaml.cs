/*
 * Code-behind of the settings window, which forwards the OK, Apply and Cancel clicks to the
 * ConfigurationViewModel set as its DataContext. OK closes the window only after a successful
 * save, Apply saves without closing, and Cancel reverts the settings and closes. The window also
 * follows PropertyChanged of the current view model, so each time SettingsObject is announced, the
 * property grid's language is reset to the current UI culture.
 */
using DevExpress.Xpf.Core;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Markup;

namespace Dalritor.Wpf.Controls.Configuration
{
    public partial class ConfigurationForm : DXWindow
    {
        public ConfigurationForm()
        {
            InitializeComponent();
        }

        public ConfigurationViewModel ViewModel => DataContext as ConfigurationViewModel;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Moving focus to the button makes a focused editor lose focus, which lets LostFocus
            // bindings push their values before the save reads them.
            OkButton.Focus();
            if (!ViewModel.DoSave())
            {
                // On a failed save the method returns before Close, so the dialog stays open with
                // its edits.
                DialogResult = null;
                return;
            }
            DialogResult = true;
            Close();
        }

        private void ApplyButton_OnClick(object sender, RoutedEventArgs e)
        {
            ApplyButton.Focus();
            ViewModel.DoApply();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.DoCancel();
            Close();
        }

        #region SettingsLanguageSupport

        /// <summary>
        /// Moves the handler from the old view model to the new one so that only the current
        /// DataContext drives the grid language.
        /// </summary>
        private void ConfigurationForm_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                ((ConfigurationViewModel)e.OldValue).PropertyChanged -= OnPropertyChanged;
            }

            if (e.NewValue != null)
            {
                ((ConfigurationViewModel)e.NewValue).PropertyChanged += OnPropertyChanged;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ConfigurationViewModel.SettingsObject))
            {
                // The grid takes the IETF tag of the current UI culture, for example "ru-RU", so
                // its values are shown in that culture.
                SettingsPropertyGrid.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            }
        }
        #endregion
    }
}
