// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.NotificationResult. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Mvvm
{
    /// <summary>How a shown notification ended.</summary>
    public enum NotificationResult
    {
        Activated,
        Dropped,
        TimedOut,
        ApplicationDeactivated
    }
}
