/*
 * Code-behind for a rights-editing control that closes the permissions grid's active editor after
 * each check-box value change.
 */
using System;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;

namespace Dalritor.Wpf.Controls.Security
{
    /// <summary>
    ///     Interaction logic for EditRightsControl.xaml
    /// </summary>
    public partial class EditRightsControl
    {
        public EditRightsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the DataContext is not an EditRightsControlViewModel.
        /// </summary>
        public EditRightsControlViewModel ViewModel => DataContext as EditRightsControlViewModel;

        private void CheckEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Queued at ApplicationIdle, this runs only after the current value-change handling
            // returns, not while the editor is still raising this event.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                PermissionsGridControl.View.CloseEditor();
            }));
            
        }

    }
}
