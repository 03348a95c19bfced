namespace Dalritor.Wpf.Controls.StatusBar
{
    /// <summary>
    /// Owner of a status bar that shows the notifications of the status bar expanders.
    /// </summary>
    public interface IStatusBarExpandableViewModel
    {
        void ShowNotification(StatusBarExpanderContext message);
    }
}
