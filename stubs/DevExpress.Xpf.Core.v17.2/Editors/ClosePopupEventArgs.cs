// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ClosePopupEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>How a popup was closed, and the value it closed with.</summary>
    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(PopupCloseMode closeMode, object editValue)
        {
            CloseMode = closeMode;
            EditValue = editValue;
        }

        public PopupCloseMode CloseMode { get; }

        public object EditValue { get; set; }
    }
}
