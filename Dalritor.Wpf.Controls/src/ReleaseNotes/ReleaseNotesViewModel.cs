/*
 * Empty view model that serves as the release notes window's data context.
 */
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ReleaseNotes
{
    public class ReleaseNotesViewModel : ViewModelBase
    {
    }
}
