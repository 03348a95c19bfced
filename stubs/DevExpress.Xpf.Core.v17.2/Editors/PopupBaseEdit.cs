// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.PopupBaseEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// An editor with a popup. <see cref="ShowPopup"/> and <see cref="ClosePopup"/> raise the popup
    /// events and keep IsPopupOpen; the popup itself draws nothing.
    /// </summary>
    public abstract class PopupBaseEdit : ButtonEdit
    {
        /// <summary>
        /// Setting IsPopupOpen directly only stores the flag here and raises no popup events,
        /// whereas in DevExpress setting it opens or closes the popup. In this stub, ShowPopup and
        /// ClosePopup are the only paths that raise the events.
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupBaseEdit));

        public static readonly DependencyProperty PopupContentTemplateProperty =
            DependencyProperty.Register(nameof(PopupContentTemplate), typeof(System.Windows.Controls.ControlTemplate), typeof(PopupBaseEdit));

        public static readonly RoutedEvent PopupOpeningEvent =
            EventManager.RegisterRoutedEvent(nameof(PopupOpening), RoutingStrategy.Direct, typeof(OpenPopupEventHandler), typeof(PopupBaseEdit));

        public static readonly RoutedEvent PopupOpenedEvent =
            EventManager.RegisterRoutedEvent(nameof(PopupOpened), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PopupBaseEdit));

        public static readonly RoutedEvent PopupClosedEvent =
            EventManager.RegisterRoutedEvent(nameof(PopupClosed), RoutingStrategy.Direct, typeof(ClosePopupEventHandler), typeof(PopupBaseEdit));

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public System.Windows.Controls.ControlTemplate PopupContentTemplate
        {
            get { return (System.Windows.Controls.ControlTemplate)GetValue(PopupContentTemplateProperty); }
            set { SetValue(PopupContentTemplateProperty, value); }
        }

        public event OpenPopupEventHandler PopupOpening
        {
            add { AddHandler(PopupOpeningEvent, value); }
            remove { RemoveHandler(PopupOpeningEvent, value); }
        }

        public event RoutedEventHandler PopupOpened
        {
            add { AddHandler(PopupOpenedEvent, value); }
            remove { RemoveHandler(PopupOpenedEvent, value); }
        }

        public event ClosePopupEventHandler PopupClosed
        {
            add { AddHandler(PopupClosedEvent, value); }
            remove { RemoveHandler(PopupClosedEvent, value); }
        }

        public void ShowPopup()
        {
            if (IsPopupOpen)
            {
                return;
            }

            var e = new OpenPopupEventArgs { RoutedEvent = PopupOpeningEvent, Source = this };
            RaiseEvent(e);

            if (e.Cancel)
            {
                return;
            }

            IsPopupOpen = true;
            RaiseEvent(new RoutedEventArgs(PopupOpenedEvent, this));
        }

        public void ClosePopup()
        {
            ClosePopup(PopupCloseMode.Normal);
        }

        private void ClosePopup(PopupCloseMode closeMode)
        {
            if (!IsPopupOpen)
            {
                return;
            }

            // This stub raises no PopupClosing event before PopupClosed, unlike DevExpress, which
            // raises PopupClosing first.
            IsPopupOpen = false;
            RaiseEvent(new ClosePopupEventArgs(closeMode, EditValue) { RoutedEvent = PopupClosedEvent, Source = this });
        }
    }
}
