/*
 * Dialog window whose button handler sets DialogResult to true and closes it, so ShowDialog
 * reports confirmation.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.Expressions
{
    public partial class ConstantExpressionWindow : DXWindow
    {
        public ConstantExpressionWindow()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
