// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ButtonInfo. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
    [ContentProperty("Content")]
    public class ButtonInfo : ButtonInfoBase
    {
        public static readonly DependencyProperty GlyphKindProperty =
            DependencyProperty.Register(nameof(GlyphKind), typeof(GlyphKind), typeof(ButtonInfo), new PropertyMetadata(GlyphKind.None));

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(ButtonInfo));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ButtonInfo));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(ButtonInfo));

        public GlyphKind GlyphKind
        {
            get { return (GlyphKind)GetValue(GlyphKindProperty); }
            set { SetValue(GlyphKindProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public event RoutedEventHandler Click;

        /// <summary>Presses the button: raises Click, then runs the command when it can run.</summary>
        public void RaiseClick()
        {
            // Nothing is drawn, so Click and Command run only when RaiseClick is called, while in
            // DevExpress they run when the user presses the button.
            Click?.Invoke(this, new RoutedEventArgs(null, this));

            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
