/*
 * Hosts the editor of one custom relation inside a dialog that drives it through
 * IChangeableControl. The view model comes from DataContext. Saving is offered only while that
 * view model reports changes, and each save first runs its validation.
 */
using System.Windows.Controls;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// Dialog content for one custom relation; the dialog's OK saves only a relation that passes the
    /// view model's checks.
    /// </summary>
    public partial class ReportCustomRelationWindow : UserControl, IChangeableControl
    {
        public ReportCustomRelationWindow()
        {
            InitializeComponent();
            SaveCommand = new RelayCommand(() => { });
        }

        /// <summary>
        /// DataContext must hold a ReportCustomRelationEditViewModel, or the cast throws on every
        /// use.
        /// </summary>
        public ReportCustomRelationEditViewModel ViewModel => (ReportCustomRelationEditViewModel)DataContext;

        public bool SaveChanges()
        {
            // A null result means the relation passed; any other text is shown as an error with
            // the view model's title, and false refuses the save.
            var message = ViewModel.Validate();
            if (message == null)
                return true;

            ViewModel.UiService.ShowMessageDialog(message, ViewModel.Title, Core.Components.ButtonsType.Ok, Core.Components.IconType.Error);
            return false;
        }

        public void RejectChanges()
        {
        }

        public bool IsChanged => true;

        public bool CanSave => ViewModel.HasChanges;

        public RelayCommand SaveCommand { get; }

        public string ChangebleObjectDisplayName => null;
    }
}
