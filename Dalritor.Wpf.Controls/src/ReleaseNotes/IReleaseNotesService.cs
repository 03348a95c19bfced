namespace Dalritor.Wpf.Controls.ReleaseNotes
{
    /// <summary>
    /// Shows what is new in the installed version.
    /// </summary>
    public interface IReleaseNotesService
    {
        void ShowReleaseNotes();
    }
}
