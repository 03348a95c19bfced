// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.INotification. It draws nothing of its own;
// only the members that the parts call are here.

using System.Threading.Tasks;

namespace DevExpress.Mvvm
{
    /// <summary>A notification that can be shown and hidden.</summary>
    public interface INotification
    {
        Task<NotificationResult> ShowAsync();

        void Hide();
    }
}
