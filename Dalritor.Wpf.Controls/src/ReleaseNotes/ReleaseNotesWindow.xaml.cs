/*
 * Modal window that loads ReleaseNotes.html from the application's base directory into the
 * embedded browser and uses the page's title as the window caption. Clicking OK sets DialogResult
 * to true, which closes the dialog.
 */
using DevExpress.Xpf.Core;

using System.IO;
using System.Windows;
using Path = System.IO.Path;

namespace Dalritor.Wpf.Controls.ReleaseNotes
{
    public partial class ReleaseNotesWindow : DXWindow
    {
        public ReleaseNotesWindow()
        {
            InitializeComponent();
        }

	    private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
	    }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler is attached before Navigate, so the first page load already sets the
            // caption. Document is read through dynamic to get the page's Title.
            Browser.Navigated += (o, args) =>
            {
                object document = Browser.Document;
                Title = (document == null) ? null : ((dynamic)document).Title;
            };
            var uri = new System.Uri(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ReleaseNotes.html"));
            Browser.Navigate(uri);
        }
    }
}
