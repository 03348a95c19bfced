namespace Dalritor.Wpf.Controls.ModalDialog
{
    /// <summary>
    /// A modal dialog window of the application, showing a control with its buttons.
    /// </summary>
    public interface IModalDialog
    {
        /// <summary>
        /// The view model of the dialog, or null when none is set.
        /// </summary>
        WpfModalDialogViewModel GetViewModel();
    }
}
