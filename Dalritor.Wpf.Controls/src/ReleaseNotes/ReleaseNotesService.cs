/*
 * Opens the release notes window modally with a new, empty view model, and returns only after it
 * has been closed.
 */
namespace Dalritor.Wpf.Controls.ReleaseNotes
{
    public class ReleaseNotesService : IReleaseNotesService
    {
        public ReleaseNotesService()
        {
        }

        public void ShowReleaseNotes()
        {
            var viewModel = new ReleaseNotesViewModel();
            var view = new ReleaseNotesWindow {DataContext = viewModel};
            view.ShowDialog();
        }
    }
}
