/*
 * Code-behind for the item-selector window. OK, or a double-click on an actual row, sets
 * DialogResult to true. When the window loads, the grid view sizes its columns to fit their
 * content.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm
{
    /// <summary>
    /// Логика взаимодействия для GenericSelectorForm.xaml
    /// </summary>
    public partial class GenericSelectorForm : DXWindow
    {
        private const int InvalidRowHandle = GridControl.InvalidRowHandle;

        public GenericSelectorForm()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void TableView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // A double-click that does not land on a row reports InvalidRowHandle and is ignored,
            // so it does not close the dialog.
            if (e.HitInfo.RowHandle == InvalidRowHandle) return;
            DialogResult = true;
        }

        private void GenericSelectorForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            MainGridView.BestFitColumns();
        }
    }
}
