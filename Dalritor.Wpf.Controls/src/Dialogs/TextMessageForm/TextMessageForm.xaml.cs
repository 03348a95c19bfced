/*
 * Code-behind for a window that shows a text message with a caption and an OK button; Show fills
 * the text box and title, then hands the window to the UI application service to display.
 */
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Controls;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

// ReSharper disable once CheckNamespace
namespace Dalritor.Wpf.Controls.Dialogs.TextMessageForm
{
    public partial class TextMessageForm : DevExpress.Xpf.Core.DXWindow
    {
        // ReSharper disable once RedundantNameQualifier
        public TextMessageForm()
        {
            InitializeComponent();
        }

        public static void Show(string message, string caption, IUIApplicationService uiApplicationService)
        {
            var form = new TextMessageForm {MainTextBox = { Text = message }, Title = caption};
            uiApplicationService.ShowWpfDialog(form);
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the window when it was opened as a modal dialog.
            DialogResult = true;
        }
    }
}
