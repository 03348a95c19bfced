/*
 * Builds the message dialog's content in code rather than markup: an image docked left beside a
 * stack holding the message, an option check box and a collapsible extra-information box. Every
 * binding names only a path, so each resolves against the control's inherited data context, which
 * must carry the MessageFormViewModel properties for anything to show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.ModalDialog
{
    /// <summary>
    /// The content of a message dialog, shown for a <see cref="MessageFormViewModel"/>: the icon and
    /// the message, the option check box and the extra information, when there are any.
    /// </summary>
    public class MessageForm : UserControl
    {
        public MessageForm()
        {
            // One converter serves both visibility bindings; false becomes Collapsed, so a hidden
            // check box or expander takes no room in the stack.
            var visibility = new BooleanToVisibilityConverter();

            var image = new Image { Width = 32, Height = 32, Margin = new Thickness(8), VerticalAlignment = VerticalAlignment.Top };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(MessageFormViewModel.ImageSource)));

            var message = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxWidth = 600, Margin = new Thickness(8) };
            message.SetBinding(TextBlock.TextProperty, new Binding(nameof(MessageFormViewModel.Message)));

            var option = new CheckBox { Margin = new Thickness(8, 0, 8, 8) };
            option.SetBinding(ContentControl.ContentProperty, new Binding(nameof(MessageFormViewModel.OptionText)));
            // Two-way so that ticking the box writes OptionChecked back to the view model.
            option.SetBinding(ToggleButtonIsChecked, new Binding(nameof(MessageFormViewModel.OptionChecked)) { Mode = BindingMode.TwoWay });
            option.SetBinding(VisibilityProperty, new Binding(nameof(MessageFormViewModel.OptionIsVisible)) { Converter = visibility });

            var extraInfo = new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap, MaxHeight = 300, MaxWidth = 600, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            // TextBox.Text binds two-way by default; OneWay keeps the read-only box from writing
            // back into ExtraInfo.
            extraInfo.SetBinding(TextBox.TextProperty, new Binding(nameof(MessageFormViewModel.ExtraInfo)) { Mode = BindingMode.OneWay });
            var extraInfoExpander = new Expander { Header = "Подробнее", Content = extraInfo, Margin = new Thickness(8, 0, 8, 8) };
            extraInfoExpander.SetBinding(VisibilityProperty, new Binding(nameof(MessageFormViewModel.ExtraInfoVisible)) { Converter = visibility });

            var text = new StackPanel();
            text.Children.Add(message);
            text.Children.Add(option);
            text.Children.Add(extraInfoExpander);

            var panel = new DockPanel();
            DockPanel.SetDock(image, Dock.Left);
            panel.Children.Add(image);
            // Added last, the stack fills the room the image leaves, since a DockPanel stretches
            // its last child by default.
            panel.Children.Add(text);
            Content = panel;
        }

        /// <summary>
        /// CheckBox inherits IsChecked from ToggleButton, so the binding targets that property.
        /// </summary>
        private static DependencyProperty ToggleButtonIsChecked => System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;
    }
}
