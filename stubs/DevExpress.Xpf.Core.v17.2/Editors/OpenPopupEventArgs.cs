// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.OpenPopupEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>Raised before a popup opens; Cancel keeps it closed.</summary>
    public class OpenPopupEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
