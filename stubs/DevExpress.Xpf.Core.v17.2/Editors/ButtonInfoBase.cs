// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ButtonInfoBase. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// A button of a <see cref="ButtonEdit"/>. <see cref="RaiseClick"/> raises Click and runs the
    /// command, as a press of the button does.
    /// </summary>
    public abstract class ButtonInfoBase : FrameworkContentElement
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register(nameof(Visibility), typeof(Visibility), typeof(ButtonInfoBase), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty IsLeftProperty =
            DependencyProperty.Register(nameof(IsLeft), typeof(bool), typeof(ButtonInfoBase));

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public bool IsLeft
        {
            get { return (bool)GetValue(IsLeftProperty); }
            set { SetValue(IsLeftProperty, value); }
        }
    }
}
