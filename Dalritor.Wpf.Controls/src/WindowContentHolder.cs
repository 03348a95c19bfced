using System.Windows;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// A window that only holds content for the main window; it never counts as the active or
    /// visible window of the application.
    /// </summary>
    public class WindowContentHolder : Window
    {
    }
}
