/*
 * Code-behind for a DevExpress dialog window whose OK button closes it with a true result and does
 * no other work.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using Dalritor.Toir.Controls.Properties;
using Dalritor.Core.Components;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Toir.Controls.FinalizeSpecification
{
    public partial class FinalizeSpecificationForm : DXWindow
    {
        public FinalizeSpecificationForm()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and hands true
            // back to the caller.
            DialogResult = true;
        }
    }
}
