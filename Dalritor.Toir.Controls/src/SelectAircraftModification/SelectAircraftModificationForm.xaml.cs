/*
 * A dialog window for picking an aircraft modification. The OK handler sets DialogResult to true,
 * which closes a window opened with ShowDialog and tells the caller the choice was confirmed.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Dalritor.Toir.Controls.SelectAircraftModification
{
    /// <summary>
    /// Interaction logic for SelectAircraftModificationForm.xaml
    /// </summary>
    public partial class SelectAircraftModificationForm : DXWindow
    {
        public SelectAircraftModificationForm()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Подтверждаем диалоговое окно
            DialogResult = true;
        }
    }
}
