/*
 * Code-behind for the About dialog window; its one handler closes the dialog with a positive
 * result.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.About
{
    /// <summary>
    /// Interaction logic for AboutControl.xaml
    /// </summary>
    public partial class AboutControl : DXWindow
    {
        public AboutControl()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // In WPF, assigning DialogResult on a window shown modally also closes it, so this
            // single line both confirms and dismisses the dialog.
            DialogResult = true;  
        }
    }
}
