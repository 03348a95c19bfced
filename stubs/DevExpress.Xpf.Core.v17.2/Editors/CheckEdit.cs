// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.CheckEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A check box editor: IsChecked is the edit value.</summary>
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(CheckEdit),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(CheckEdit));

        /// <summary>
        /// IsThreeState is stored but never read in this stub, while in DevExpress it lets a click
        /// on the check box reach the indeterminate state.
        /// </summary>
        public static readonly DependencyProperty IsThreeStateProperty =
            DependencyProperty.Register(nameof(IsThreeState), typeof(bool), typeof(CheckEdit));

        public static readonly RoutedEvent CheckedEvent =
            EventManager.RegisterRoutedEvent(nameof(Checked), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckEdit));

        public static readonly RoutedEvent UncheckedEvent =
            EventManager.RegisterRoutedEvent(nameof(Unchecked), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckEdit));

        public static readonly RoutedEvent IndeterminateEvent =
            EventManager.RegisterRoutedEvent(nameof(Indeterminate), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckEdit));

        private bool _syncing;

        public CheckEdit()
        {
            EditValue = false;
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsThreeState
        {
            get { return (bool)GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedEvent, value); }
            remove { RemoveHandler(CheckedEvent, value); }
        }

        public event RoutedEventHandler Unchecked
        {
            add { AddHandler(UncheckedEvent, value); }
            remove { RemoveHandler(UncheckedEvent, value); }
        }

        public event RoutedEventHandler Indeterminate
        {
            add { AddHandler(IndeterminateEvent, value); }
            remove { RemoveHandler(IndeterminateEvent, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (!_syncing)
            {
                _syncing = true;
                IsChecked = newValue as bool?;
                _syncing = false;
            }

            base.OnEditValueChanged(oldValue, newValue);
        }

        protected override Settings.BaseEditSettings CreateEditorSettings()
        {
            return new Settings.CheckEditSettings();
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (CheckEdit)d;
            var isChecked = (bool?)e.NewValue;

            if (!edit._syncing)
            {
                edit._syncing = true;
                edit.EditValue = isChecked;
                edit._syncing = false;
            }

            var routedEvent = isChecked == true ? CheckedEvent : isChecked == false ? UncheckedEvent : IndeterminateEvent;
            edit.RaiseEvent(new RoutedEventArgs(routedEvent, edit));
        }
    }
}
