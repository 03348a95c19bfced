/*
 * Code-behind for the index editor dialog; pressing OK closes it with a true dialog result.
 */
using System.Windows;

namespace Dalritor.Wpf.Controls.Editors.IndexesEditor
{
    public partial class IndexesEditorForm
    {
        public IndexesEditorForm()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
