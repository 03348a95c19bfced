namespace Dalritor.Wpf.Controls.StatusBar
{
    /// <summary>
    /// Creates status bar view models.
    /// </summary>
    public interface IStatusBarFactory
    {
        DalritorStatusBarViewModel GetDalritorStatusBarViewModel(IStatusBarExpandableViewModel expandableViewModel = null);
    }
}
