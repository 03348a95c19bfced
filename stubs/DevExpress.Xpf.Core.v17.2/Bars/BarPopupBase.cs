// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarPopupBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// The base of bar popups. <see cref="ShowPopup"/> raises <see cref="Opening"/> and, unless it is
    /// cancelled, opens the (empty) popup at the control.
    /// </summary>
    public abstract class BarPopupBase : Popup, IPopupControl
    {
        public event CancelEventHandler Opening;

        public void ShowPopup(UIElement control)
        {
            var e = new CancelEventArgs();
            Opening?.Invoke(this, e);

            if (e.Cancel)
            {
                return;
            }

            PlacementTarget = control;
            IsOpen = true;
        }

        public void ClosePopup()
        {
            IsOpen = false;
        }
    }
}
