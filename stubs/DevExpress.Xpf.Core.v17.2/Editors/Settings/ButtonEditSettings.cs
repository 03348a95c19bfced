// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Settings.ButtonEditSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors.Settings
{
    [ContentProperty("Buttons")]
    public class ButtonEditSettings : TextEditSettings
    {
        public static readonly DependencyProperty AllowDefaultButtonProperty =
            DependencyProperty.Register(nameof(AllowDefaultButton), typeof(bool?), typeof(ButtonEditSettings), new PropertyMetadata(true));

        public static readonly DependencyProperty IsTextEditableProperty =
            DependencyProperty.Register(nameof(IsTextEditable), typeof(bool?), typeof(ButtonEditSettings), new PropertyMetadata(true));

        public static readonly DependencyProperty NullValueButtonPlacementProperty =
            DependencyProperty.Register(nameof(NullValueButtonPlacement), typeof(EditorPlacement?), typeof(ButtonEditSettings));

        private static readonly object DefaultButtonClickKey = new object();

        public ButtonEditSettings()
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

        /// <summary>Raised by the editors made from these settings when their default button is clicked.</summary>
        public event RoutedEventHandler DefaultButtonClick
        {
            add { AddHandler(DefaultButtonClickKey, value); }
            remove { RemoveHandler(DefaultButtonClickKey, value); }
        }

        protected override void AssignToEditCore(IBaseEdit edit)
        {
            base.AssignToEditCore(edit);
            var buttonEdit = edit as ButtonEdit;

            if (buttonEdit == null)
            {
                return;
            }

            SetValueFromSettings(AllowDefaultButtonProperty, () => buttonEdit.AllowDefaultButton = AllowDefaultButton);
            SetValueFromSettings(IsTextEditableProperty, () => buttonEdit.IsTextEditable = IsTextEditable);
            SetValueFromSettings(NullValueButtonPlacementProperty, () => buttonEdit.NullValueButtonPlacement = NullValueButtonPlacement);

            foreach (var button in Buttons)
            {
                var info = button as ButtonInfo;

                if (info == null)
                {
                    continue;
                }

                var copy = new ButtonInfo
                {
                    GlyphKind = info.GlyphKind,
                    Content = info.Content,
                    Command = info.Command,
                    CommandParameter = info.CommandParameter,
                    IsLeft = info.IsLeft,
                    Visibility = info.Visibility
                };
                copy.Click += (sender, e) => info.RaiseClick();
                buttonEdit.Buttons.Add(copy);
            }

            buttonEdit.DefaultButtonClick += (sender, e) =>
            {
                Delegate handler;

                if (Events.TryGetValue(DefaultButtonClickKey, out handler))
                {
                    ((RoutedEventHandler)handler)(sender, e);
                }
            };
        }
    }
}
