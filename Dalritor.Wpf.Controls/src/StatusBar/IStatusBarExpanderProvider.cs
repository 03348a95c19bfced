using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.StatusBar
{
    /// <summary>
    /// Keeps the status bar expanders that the status bars listen to.
    /// </summary>
    public interface IStatusBarExpanderProvider
    {
        void RegisterStatusBarExpander(IStatusBarExpander statusBarExpander);

        IEnumerable<IStatusBarExpander> GetAllBarExpanders();
    }
}
