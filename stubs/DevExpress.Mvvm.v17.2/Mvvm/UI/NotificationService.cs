// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.UI.NotificationService. It draws nothing of its own;
// only the members that the parts call are here.

using System.Threading.Tasks;
using System.Windows.Media;
using DevExpress.Mvvm;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Makes notifications. The stand-in shows no window, so a notification is never clicked: showing
    /// it ends at once as TimedOut.
    /// </summary>
    public class NotificationService : ServiceBase
    {
        public INotification CreatePredefinedNotification(string text1, string text2, string text3, ImageSource image = null)
        {
            return new PredefinedNotification(text1, text2, text3, image);
        }

        private sealed class PredefinedNotification : INotification
        {
            public PredefinedNotification(string text1, string text2, string text3, ImageSource image)
            {
                Text1 = text1;
                Text2 = text2;
                Text3 = text3;
                Image = image;
            }

            public string Text1 { get; }

            public string Text2 { get; }

            public string Text3 { get; }

            public ImageSource Image { get; }

            public Task<NotificationResult> ShowAsync()
            {
                return Task.FromResult(NotificationResult.TimedOut);
            }

            public void Hide()
            {
            }
        }
    }
}
