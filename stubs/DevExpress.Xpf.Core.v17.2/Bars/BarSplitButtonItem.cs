// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarSplitButtonItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Bars
{
    /// <summary>A button with a drop-down part that opens <see cref="PopupControl"/>.</summary>
    public class BarSplitButtonItem : BarButtonItem
    {
        public static readonly DependencyProperty PopupControlProperty =
            DependencyProperty.Register(nameof(PopupControl), typeof(IPopupControl), typeof(BarSplitButtonItem), new PropertyMetadata(null, OnPopupControlChanged));

        public IPopupControl PopupControl
        {
            get { return (IPopupControl)GetValue(PopupControlProperty); }
            set { SetValue(PopupControlProperty, value); }
        }

        private static void OnPopupControlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (BarSplitButtonItem)d;

            if (e.OldValue != null)
            {
                item.RemoveLogicalChild(e.OldValue);
            }

            if (e.NewValue != null)
            {
                item.AddLogicalChild(e.NewValue);
            }
        }
    }
}
