// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.IPopupControl. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Bars
{
    /// <summary>A popup that bars open: a popup menu or a control container.</summary>
    public interface IPopupControl
    {
        void ShowPopup(System.Windows.UIElement control);

        void ClosePopup();
    }
}
