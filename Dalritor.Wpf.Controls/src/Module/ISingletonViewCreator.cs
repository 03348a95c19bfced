using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.Module
{
    /// <summary>
    /// Creates a singleton view for the main window; registered as
    /// ISingletonViewCreator&lt;ISingletonView&gt;, hence covariant.
    /// </summary>
    public interface ISingletonViewCreator<out T> where T : ISingletonView
    {
        string PresenterName { get; }

        string PresenterCaption { get; }

        /// <summary>
        /// True when the view is opened as the main window starts.
        /// </summary>
        bool CreateImmediately { get; }

        DockStyle DefaultDockStyle { get; }

        IAppCommand ToolBarCommand { get; }

        T CreateModulePresenter();
    }
}
