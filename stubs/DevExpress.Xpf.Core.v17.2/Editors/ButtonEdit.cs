// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ButtonEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A text editor with buttons.</summary>
    [ContentProperty("Buttons")]
    public class ButtonEdit : TextEdit
    {
        /// <summary>
        /// This stub draws no buttons, so AllowDefaultButton and ShowEditorButtons are only stored
        /// here, while in DevExpress they decide whether the default button and the other editor
        /// buttons are shown.
        /// </summary>
        public static readonly DependencyProperty AllowDefaultButtonProperty =
            DependencyProperty.Register(nameof(AllowDefaultButton), typeof(bool?), typeof(ButtonEdit), new PropertyMetadata(true));

        public static readonly DependencyProperty IsTextEditableProperty =
            DependencyProperty.Register(nameof(IsTextEditable), typeof(bool?), typeof(ButtonEdit), new PropertyMetadata(true));

        public static readonly DependencyProperty NullValueButtonPlacementProperty =
            DependencyProperty.Register(nameof(NullValueButtonPlacement), typeof(EditorPlacement?), typeof(ButtonEdit));

        public static readonly DependencyProperty ShowEditorButtonsProperty =
            DependencyProperty.Register(nameof(ShowEditorButtons), typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));

        /// <summary>
        /// Nothing in this stub raises DefaultButtonClick, since no default button is drawn; in
        /// DevExpress a click on that button raises it.
        /// </summary>
        public static readonly RoutedEvent DefaultButtonClickEvent =
            EventManager.RegisterRoutedEvent(nameof(DefaultButtonClick), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ButtonEdit));

        public ButtonEdit()
        {
            Buttons = new ButtonInfoCollection();
            Buttons.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveLogicalChild(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        AddLogicalChild(item);
                    }
                }
            };
        }

        public ButtonInfoCollection Buttons { get; }

        public bool? AllowDefaultButton
        {
            get { return (bool?)GetValue(AllowDefaultButtonProperty); }
            set { SetValue(AllowDefaultButtonProperty, value); }
        }

        public bool? IsTextEditable
        {
            get { return (bool?)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        public EditorPlacement? NullValueButtonPlacement
        {
            get { return (EditorPlacement?)GetValue(NullValueButtonPlacementProperty); }
            set { SetValue(NullValueButtonPlacementProperty, value); }
        }

        public bool ShowEditorButtons
        {
            get { return (bool)GetValue(ShowEditorButtonsProperty); }
            set { SetValue(ShowEditorButtonsProperty, value); }
        }

        public event RoutedEventHandler DefaultButtonClick
        {
            add { AddHandler(DefaultButtonClickEvent, value); }
            remove { RemoveHandler(DefaultButtonClickEvent, value); }
        }

        protected override Settings.BaseEditSettings CreateEditorSettings()
        {
            return new Settings.ButtonEditSettings();
        }
    }
}
