/*
 * Builds the message window in code: a button row docked on top, a script panel docked at the
 * bottom, and the message list filling the rest, all bound by name to the properties and commands
 * of the MessageWindowViewModel set as DataContext. Key handlers and event subscriptions connect
 * the editor to the view model: Up and Down call its history commands, Enter runs its script
 * command, and its ScriptTextUpdated event moves the caret to the end. Whenever DataContext
 * changes, the event subscriptions move from the old view model to the new one, so only the
 * current view model drives this control.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    /// <summary>
    /// The message window: the list of system messages with its commands and, when switched on,
    /// the script editor with the commands it knows. Up and Down in the editor walk through the
    /// script history, Enter runs the script.
    /// </summary>
    public class MessageWindowControl : UserControl, ISingletonView
    {
        /// <summary>
        /// Extended selection lets several messages be picked with Shift and Ctrl; each item is
        /// shown by its Item1, the string of the message tuple.
        /// </summary>
        private readonly ListBox _messages = new ListBox { SelectionMode = SelectionMode.Extended, DisplayMemberPath = "Item1" };
        private readonly TextBox _scriptText = new TextBox();

        public MessageWindowControl()
        {
            _messages.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(MessageWindowViewModel.Messages)));
            _messages.SelectionChanged += MessagesOnSelectionChanged;

            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(CreateButton("Очистить", nameof(MessageWindowViewModel.СlearCommand)));
            buttons.Children.Add(CreateButton("Сохранить", nameof(MessageWindowViewModel.SaveCommand)));
            buttons.Children.Add(CreateButton("Копировать", nameof(MessageWindowViewModel.CopyCommand)));
            var showScriptEditor = new CheckBox { Content = "Скрипт", Margin = new Thickness(4, 2, 2, 2), VerticalAlignment = VerticalAlignment.Center };
            showScriptEditor.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(MessageWindowViewModel.ShowScriptEditor)));
            buttons.Children.Add(showScriptEditor);
            DockPanel.SetDock(buttons, Dock.Top);

            // PropertyChanged pushes every keystroke to ScriptText at once, so the view model
            // already has the full text when Enter runs the script; the TextBox default would wait
            // until focus is lost.
            _scriptText.SetBinding(TextBox.TextProperty, new Binding(nameof(MessageWindowViewModel.ScriptText)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            var executeOnEnter = new KeyBinding { Key = Key.Enter };
            // An input binding does not get the DataContext of the TextBox, so the command is read
            // from this control's DataContext by path, with the control itself as the source.
            BindingOperations.SetBinding(executeOnEnter, InputBinding.CommandProperty, new Binding("DataContext." + nameof(MessageWindowViewModel.ExecuteScriptCommand)) { Source = this });
            _scriptText.InputBindings.Add(executeOnEnter);
            // Up and Down go through this preview handler, while Enter is left to the key binding
            // above.
            _scriptText.PreviewKeyDown += ScriptTextOnPreviewKeyDown;
            var commands = new ComboBox { MinWidth = 160 };
            commands.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(MessageWindowViewModel.ScriptCommandsSource)));
            // Choosing an entry in the list replaces the script text with it, as InsertCommand
            // does.
            commands.SelectionChanged += (sender, e) => InsertCommand(commands.SelectedItem as string);
            var execute = CreateButton("Выполнить", nameof(MessageWindowViewModel.ExecuteScriptCommand));
            DockPanel.SetDock(commands, Dock.Left);
            DockPanel.SetDock(execute, Dock.Right);
            var scriptPanel = new DockPanel();
            scriptPanel.Children.Add(commands);
            scriptPanel.Children.Add(execute);
            scriptPanel.Children.Add(_scriptText);
            // The converter collapses the whole script panel while ShowScriptEditor is false.
            scriptPanel.SetBinding(VisibilityProperty, new Binding(nameof(MessageWindowViewModel.ShowScriptEditor)) { Converter = new BooleanToVisibilityConverter() });
            DockPanel.SetDock(scriptPanel, Dock.Bottom);

            var panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(scriptPanel);
            // A DockPanel gives its last child the space that is left, so the list, added after
            // the docked button row and script panel, takes the remaining area; the script text in
            // scriptPanel fills its panel the same way.
            panel.Children.Add(_messages);
            Content = panel;
            DataContextChanged += OnDataContextChanged;
        }

        public MessageWindowViewModel ViewModel => DataContext as MessageWindowViewModel;

        private static Button CreateButton(string caption, string commandPath)
        {
            var button = new Button { Content = caption, Margin = new Thickness(2) };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }

        /// <summary>
        /// Handlers are taken off the old view model so its events no longer reach this control or
        /// keep it alive, then attached to the new one; a DataContext of any other type gets none.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MessageWindowViewModel oldViewModel)
            {
                oldViewModel.ScriptTextUpdated -= MoveCaretToEnd;
                oldViewModel.Messages.CollectionChanged -= MessagesOnCollectionChanged;
            }
            if (e.NewValue is MessageWindowViewModel newViewModel)
            {
                newViewModel.ScriptTextUpdated += MoveCaretToEnd;
                newViewModel.Messages.CollectionChanged += MessagesOnCollectionChanged;
            }
        }

        /// <summary>
        /// The newest message is kept in view.
        /// </summary>
        private void MessagesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions scroll; BeginInvoke defers the scroll until the list has handled the
            // change, so the new last item exists when ScrollIntoView runs.
            if (e.Action == NotifyCollectionChangedAction.Add && _messages.Items.Count > 0)
            {
                Dispatcher.BeginInvoke(new Action(() => _messages.ScrollIntoView(_messages.Items[_messages.Items.Count - 1])));
            }
        }

        /// <summary>
        /// SelectedMessages is rebuilt from the whole ListBox selection on every change, so the
        /// view model's list always equals what is selected; items that are not message tuples are
        /// skipped.
        /// </summary>
        private void MessagesOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = ViewModel;
            if (viewModel == null)
            {
                return;
            }
            viewModel.SelectedMessages.Clear();
            foreach (var item in _messages.SelectedItems.OfType<Tuple<string, NLog.LogLevel>>())
            {
                viewModel.SelectedMessages.Add(item);
            }
        }

        private void ScriptTextOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var viewModel = ViewModel;
            if (viewModel == null)
            {
                return;
            }
            // Setting Handled stops the TextBox from also moving its caret on Up or Down, so the
            // history entry placed in ScriptText is what stays visible.
            if (e.Key == Key.Up)
            {
                viewModel.SelectPreviousHistoryCommand.Execute(null);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                viewModel.SelectNextHistoryCommand.Execute(null);
                e.Handled = true;
            }
        }

        private void InsertCommand(string command)
        {
            // An empty selection, such as when the list is cleared, inserts nothing.
            if (string.IsNullOrEmpty(command) || ViewModel == null)
            {
                return;
            }
            // The whole script text is replaced, not appended to; the caret then goes after it and
            // focus returns to the editor so Enter can run it at once.
            ViewModel.ScriptText = command;
            MoveCaretToEnd();
            _scriptText.Focus();
        }

        /// <summary>
        /// Also called on ScriptTextUpdated; for a text of 7 characters the caret goes to index 7,
        /// after the last character.
        /// </summary>
        private void MoveCaretToEnd()
        {
            _scriptText.CaretIndex = _scriptText.Text.Length;
        }
    }
}
